/*
 * Never passes on a normal check. Instead, during initialization it subscribes to the assigned
 * UGUI button's click event, and each click yields true for the condition.
 */
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions {

    [ParadoxNotion.Design.CategoryAttribute("UGUI")]
	public class ButtonClicked : ConditionTask {

		[RequiredField]
		public BBParameter<Button> button;

        protected override string info {
			get { return string.Format("Button {0} Clicked", button.ToString()); }
        }

        protected override string OnInit() {
			// The button parameter is required, so its value is expected to be set before this
			// subscription runs.
			button.value.onClick.AddListener(OnClick);
			return null;
		}

		protected override bool OnCheck() {
			return false;
		}

		void OnClick() {
			YieldReturn(true);
		}
    }
}
