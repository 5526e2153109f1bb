/*
 * Tests NodeCanvas condition tasks by wrapping each in a one-node behaviour tree and ticking it
 * once per check with an agent component. Most conditions wait for an outside signal, a button
 * click, an owner event or a mouse message, and pass on the next tick only, then fail again. Agent
 * resets the game before making the object that owns the component, and the last test builds an AI
 * object with an enemy child whose blackboard a choice control sets.
 */
using System;
using System.Linq;
using NodeCanvas;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;
using ParadoxNotion;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConditionTests
{
    /// <summary>
    /// Passes when the blackboard bool named Execution is true; the parameter finds the variable by
    /// that name.
    /// </summary>
    class Flag : ConditionTask
    {
        public BBParameter<bool> flag = new BBParameter<bool> { name = "Execution" };

        protected override bool OnCheck() { return flag.value; }
    }

    static BehaviourTree Tree(ConditionTask task)
    {
        return new BehaviourTree { primeNode = new ConditionNode { condition = task } };
    }

    /// <summary>
    /// One tick per call; only a Success root status counts as passing.
    /// </summary>
    static bool Passes(BehaviourTree tree, Component agent, Blackboard blackboard = null)
    {
        tree.Tick(agent, blackboard);
        return tree.rootStatus == Status.Success;
    }

    static GameObject Agent<T>() where T : Component, new()
    {
        Game.Reset();
        GameObject go = new GameObject("Agent");
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void ButtonClickedPassesOnceAfterAClick()
    {
        Button button = Agent<Button>().GetComponent<Button>();
        ButtonClicked task = new ButtonClicked { button = button };
        BehaviourTree tree = Tree(task);
        Assert.False(Passes(tree, button));
        // The click is consumed by the next tick, so the tree passes once and then fails.
        button.onClick.Invoke();
        Assert.True(Passes(tree, button));
        Assert.False(Passes(tree, button));
        Assert.Equal("Button Agent Clicked", task.summaryInfo);
    }

    [Fact]
    public void CheckEventPassesOnceOnItsExactName()
    {
        BehaviourTreeOwner owner = Agent<BehaviourTreeOwner>().GetComponent<BehaviourTreeOwner>();
        BehaviourTree tree = Tree(new CheckEvent { eventName = "Go" });
        Assert.False(Passes(tree, owner));
        // Names must match case, so "go" and "Stop" leave the tree failing; the log line is
        // written as soon as the owner gets "Go".
        owner.SendEvent("go");
        owner.SendEvent("Stop");
        Assert.False(Passes(tree, owner));
        owner.SendEvent("Go");
        Assert.Contains("Event Received from (Agent): </b> 'Go'", Game.Log.ToString());
        Assert.True(Passes(tree, owner));
        Assert.False(Passes(tree, owner));
    }

    /// <summary>
    /// Each message index is cast to the task's enum, so the messages must be listed in the enum's
    /// order; the other messages must not trigger it, and its own must pass exactly once.
    /// </summary>
    static void CheckMessages(Func<int, ConditionTask> task, string[] messages, GameObject agent)
    {
        for (int type = 0; type < messages.Length; type++)
        {
            BehaviourTree tree = Tree(task(type));
            Assert.False(Passes(tree, agent.transform));
            foreach (string message in messages.Where(m => m != messages[type]))
            {
                agent.SendMessage(message);
                Assert.False(Passes(tree, agent.transform));
            }
            agent.SendMessage(messages[type]);
            Assert.True(Passes(tree, agent.transform));
            Assert.False(Passes(tree, agent.transform));
        }
    }

    [Fact]
    public void MouseConditionsPassOnceOnTheirMessage()
    {
        GameObject agent2D = Agent<Collider2D>();
        CheckMessages(t => new CheckMouse2D { checkType = (MouseInteractionTypes)t }, new[] { "OnMouseEnter", "OnMouseExit", "OnMouseOver" }, agent2D);
        CheckMessages(t => new CheckMouseClick2D { checkType = (MouseClickEvent)t }, new[] { "OnMouseDown", "OnMouseUp" }, agent2D);
        CheckMessages(t => new CheckMouseClick { checkType = (MouseClickEvent)t }, new[] { "OnMouseDown", "OnMouseUp" }, Agent<Collider>());
    }

    [Fact]
    public void DebugConditionFailsUnlessInverted()
    {
        GameObject agent = Agent<Collider>();
        Assert.False(Passes(Tree(new DebugCondition()), agent.transform));
        Assert.True(Passes(Tree(new DebugCondition { invert = true }), agent.transform));
    }

    [Fact]
    public void ProbabilityPassesAsOftenAsItsShare()
    {
        GameObject agent = Agent<Collider>();
        // A fixed seed makes the count of 1000 ticks repeatable; the default probability is one
        // half, shown as 50%.
        UnityEngine.Random.InitState(7);
        Probability half = new Probability();
        BehaviourTree tree = Tree(half);
        int passed = Enumerable.Range(0, 1000).Count(i => Passes(tree, agent.transform));
        Assert.InRange(passed, 450, 550);
        Assert.Equal("50%", half.summaryInfo);
        // A probability of 1 passes on every tick.
        tree = Tree(new Probability { probability = 1f });
        Assert.True(Enumerable.Range(0, 100).All(i => Passes(tree, agent.transform)));
    }

    [Fact]
    public void OldboyChoiceSetsTheEnemysBlackboard()
    {
        Game.Reset();
        GameObject ai = new GameObject("AI");
        ai.AddComponent<PejAiManager>();
        GameObject enemy = new GameObject("Andrzej");
        // The enemy is a child of the object holding PejAiManager, and its blackboard is both the
        // agent and the tree's blackboard.
        enemy.transform.parent = ai.transform;
        Blackboard blackboard = enemy.AddComponent<Blackboard>();
        OldboyChoiceControl choice = new GameObject("Choice").AddComponent<OldboyChoiceControl>();
        BehaviourTree tree = Tree(new Flag());
        Assert.False(Passes(tree, blackboard, blackboard));
        choice.PerformExecution();
        choice.AttackPlayer();
        // After PerformExecution and AttackPlayer, the enemy's blackboard has Execution and Attack
        // set to true.
        Assert.True(Passes(tree, blackboard, blackboard));
        Assert.True(blackboard.GetValue<bool>("Attack"));
    }
}
