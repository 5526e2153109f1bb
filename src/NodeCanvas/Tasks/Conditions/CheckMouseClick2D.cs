/*
 * The 2D-collider counterpart of the mouse click check. Press and release messages yield true only
 * when they match checkType, and polling always returns false.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{

    [ParadoxNotion.Design.CategoryAttribute("System Events")]
    [ParadoxNotion.Design.NameAttribute("Check Mouse Click 2D")]
    [EventReceiver("OnMouseDown", "OnMouseUp")]
    public class CheckMouseClick2D : ConditionTask<Collider2D> {

        public ParadoxNotion.MouseClickEvent checkType;

        protected override string info {
            get { return checkType.ToString(); }
        }
            
        /// <summary>
        /// A plain check has nothing to poll, so the result depends entirely on the mouse message
        /// handlers.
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
