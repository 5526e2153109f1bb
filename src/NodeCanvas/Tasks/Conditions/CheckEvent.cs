/*
 * Passes only when a custom event arrives whose name equals the configured event name. Regular
 * checks always fail, and the log line names the receiving agent.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions {

	[EventReceiver("OnCustomEvent")]
	[ParadoxNotion.Design.CategoryAttribute("✫ Utility")]
    [Description("Check if an event is received and return true for one frame")]
	public class CheckEvent : ConditionTask<GraphOwner>
	{
		[RequiredField]
		public BBParameter<string> eventName;

        protected override string info{
			get {return "[" + eventName.ToString() + "]";}
		}

		protected override bool OnCheck(){
			return false;
		}

		public void OnCustomEvent(EventData receivedEvent){
			// Names are compared case-sensitively and exactly, so events with other names are
			// ignored silently.
			if (receivedEvent.name == eventName.value){
				Debug.Log(string.Format("<b>Event Received from ({0}): </b> '{1}'", agent.name, receivedEvent.name) );
				YieldReturn(true);
			}
		}
	}
}
