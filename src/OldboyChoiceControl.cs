/*
 * Sets boolean flags on the blackboard of an enemy agent fetched by a fixed name. Graphs reading
 * those flags can then start the matching behaviour.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class OldboyChoiceControl : MonoBehaviour
{
    public ChoiceShootingGuy Shooter;
    

    public void PerformExecution()
    {
        var agent = PejAiManager.CURRENT.GetEnemy("Andrzej");
        var blackboard = agent.GetComponent<Blackboard>();
        // The agent is assumed to carry a Blackboard component. The flag is set to true and is
        // never cleared here.
        blackboard.SetValue("Execution", true);
    }

    public void AttackPlayer()
    {
        var agent = PejAiManager.CURRENT.GetEnemy("Andrzej");
        var blackboard = agent.GetComponent<Blackboard>();
        blackboard.SetValue("Attack", true);
    }
}
