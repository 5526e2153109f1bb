/*
 * Yields true when the agent's 3D collider receives the mouse press or release selected by
 * checkType. The other message is ignored, and ordinary checks always fail.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions {

    [ParadoxNotion.Design.CategoryAttribute("System Events")]
    [EventReceiver("OnMouseDown", "OnMouseUp")]
    public class CheckMouseClick : ConditionTask<Collider> {

        public ParadoxNotion.MouseClickEvent checkType;

        protected override string info {
            get { return checkType.ToString(); }
        }
            
        /// <summary>
        /// Always false, so the condition succeeds only through the mouse handlers below.
        /// </summary>
        protected override bool OnCheck() {
            return false;
        }

        public void OnMouseDown() {
            if ( checkType == ParadoxNotion.MouseClickEvent.MouseDown ) {
                YieldReturn(true);
            }
        }

        public void OnMouseUp() {
            if ( checkType == ParadoxNotion.MouseClickEvent.MouseUp ) {
                YieldReturn(true);
            }
        }
    }
}
