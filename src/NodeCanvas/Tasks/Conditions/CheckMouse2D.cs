/*
 * Reports mouse enter, exit or hover on the agent's 2D collider. The three mouse message handlers
 * each yield true only when their kind matches the selected checkType, and regular checks always
 * return false.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions {

    [ParadoxNotion.Design.CategoryAttribute("System Events")]
    [ParadoxNotion.Design.NameAttribute("Check Mouse 2D")]
    [EventReceiver("OnMouseEnter", "OnMouseExit", "OnMouseOver")]
    public class CheckMouse2D : ConditionTask<Collider2D> {

        public ParadoxNotion.MouseInteractionTypes checkType;

        protected override string info {
            get { return checkType.ToString(); }
        }

        /// <summary>
        /// Polling never succeeds. A true result comes only from YieldReturn inside a matching
        /// mouse handler.
        /// </summary>
        protected override bool OnCheck() {
            return false;
        }

        public void OnMouseEnter() {
            if ( checkType == ParadoxNotion.MouseInteractionTypes.MouseEnter ) {
                YieldReturn(true);
            }
        }

        public void OnMouseExit() {
            if ( checkType == ParadoxNotion.MouseInteractionTypes.MouseExit ) {
                YieldReturn(true);
            }
        }

        /// <summary>
        /// This handler can fire on many consecutive frames while the pointer stays over the
        /// collider, yielding true each time.
        /// </summary>
        public void OnMouseOver() {
            if ( checkType == ParadoxNotion.MouseInteractionTypes.MouseOver ) {
                YieldReturn(true);
            }
        }
    }
}
