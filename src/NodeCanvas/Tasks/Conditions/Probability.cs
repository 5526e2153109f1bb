/*
 * Each check draws a fresh random number and passes when it is at or below the probability value.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{

    [ParadoxNotion.Design.CategoryAttribute("✫ Utility")]
	[ParadoxNotion.Design.Description("Return true or false based on the probability settings. Outcome is calculated EACH time this is checked")]
	public class Probability : ConditionTask
	{
		public BBParameter<float> probability = 0.5f;
		public BBParameter<float> maxValue = 1;

        protected override string info{
			// With the defaults, 0.5 / 1 * 100 shows "50%".
			get {return (probability.value / maxValue.value)*100f + "%";}
		}

		protected override bool OnCheck(){
			// The float Random.Range draws from 0 to maxValue inclusive. With probability 3 and
			// maxValue 4, about 75% of checks pass.
			return Random.Range(0, maxValue.value) <= probability.value;
		}
	}
}
