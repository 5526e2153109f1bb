/*
 * A condition whose check always fails. Its description points to inverting the condition to get a
 * true result.
 */
using ParadoxNotion;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{

    [ParadoxNotion.Design.CategoryAttribute("✫ Utility")]
	[ParadoxNotion.Design.Description("Simply use to debug return true or false by inverting the condition if needed")]
	public class DebugCondition : ConditionTask
	{
        protected override bool OnCheck(){
            return false;
		}
	}
}
