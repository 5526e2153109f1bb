// Small working replacement for the NodeCanvas behaviour-tree asset and its ParadoxNotion helpers
// (no registry serves it), written from what the game's scripts call: condition tasks bound to an
// agent and a blackboard, a tree whose root node checks one condition, and the routing of owner
// events and Unity mouse messages to the tasks that check that agent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ParadoxNotion
{
    public enum MouseInteractionTypes { MouseEnter, MouseExit, MouseOver }

    public enum MouseClickEvent { MouseDown, MouseUp }
}

namespace ParadoxNotion.Design
{
    /// <summary>
    /// These attributes drop their arguments, unlike NodeCanvas, which keeps them for its editor.
    /// </summary>
    public class CategoryAttribute : Attribute { public CategoryAttribute(string category) { } }

    public class NameAttribute : Attribute { public NameAttribute(string name) { } }

    public class DescriptionAttribute : Attribute { public DescriptionAttribute(string description) { } }

    public class RequiredFieldAttribute : Attribute { }
}

namespace NodeCanvas
{
    public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3 }
}

namespace NodeCanvas.Framework
{
    // Names the messages that the agent's MessageRouter hands to a task; a task without it gets none.
    public class EventReceiverAttribute : Attribute
    {
        public readonly string[] eventMessages;

        public EventReceiverAttribute(params string[] eventMessages) { this.eventMessages = eventMessages; }
    }

    public class EventData
    {
        public string name;

        public EventData(string name) { this.name = name; }
    }

    public class Blackboard : MonoBehaviour
    {
        Dictionary<string, object> variables = new Dictionary<string, object>();

        public void SetValue(string varName, object value) { variables[varName] = value; }

        public T GetValue<T>(string varName)
        {
            object value;
            return variables.TryGetValue(varName, out value) ? (T)value : default(T);
        }
    }

    public abstract class BBParameter
    {
        // The blackboard variable this parameter reads, when it has a name.
        public string name;
        internal Blackboard bb;
    }

    public class BBParameter<T> : BBParameter
    {
        T localValue;

        public T value
        {
            get { return bb != null && name != null ? bb.GetValue<T>(name) : localValue; }
            set { if (bb != null && name != null) bb.SetValue(name, value); else localValue = value; }
        }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T> { value = value }; }

        public override string ToString() { return name != null ? "$" + name : value == null ? "NULL" : value.ToString(); }
    }

    public abstract class ConditionTask
    {
        public bool invert;
        Component currentAgent;
        bool initialized;
        int yielded = -1;

        public Component agent { get { return currentAgent; } }

        internal virtual Type agentType { get { return null; } }

        protected virtual string info { get { return GetType().Name; } }

        public string summaryInfo { get { return (invert ? "!" : "") + info; } }

        protected virtual string OnInit() { return null; }

        protected abstract bool OnCheck();

        // A yielded value is what the next check returns, once.
        protected void YieldReturn(bool value) { yielded = value ? 1 : 0; }

        public bool CheckCondition(Component newAgent, Blackboard blackboard)
        {
            foreach (FieldInfo field in GetType().GetFields())
            {
                BBParameter parameter = field.GetValue(this) as BBParameter;
                if (parameter != null) parameter.bb = blackboard;
            }
            Component bound = agentType == null ? newAgent : newAgent.GetComponent(agentType);
            if (bound == null) return false;
            if (currentAgent != bound)
            {
                currentAgent = bound;
                EventReceiverAttribute receiver = (EventReceiverAttribute)Attribute.GetCustomAttribute(GetType(), typeof(EventReceiverAttribute));
                if (receiver != null)
                {
                    MessageRouter router = currentAgent.GetComponent<MessageRouter>() ?? currentAgent.gameObject.AddComponent<MessageRouter>();
                    foreach (string message in receiver.eventMessages)
                        router.listeners.Add(new KeyValuePair<string, ConditionTask>(message, this));
                }
            }
            if (!initialized)
            {
                string error = OnInit();
                if (error != null)
                {
                    Debug.Log(GetType().Name + ": " + error);
                    return false;
                }
                initialized = true;
            }
            bool result = yielded != -1 ? yielded == 1 : OnCheck();
            yielded = -1;
            return invert ? !result : result;
        }
    }

    public abstract class ConditionTask<T> : ConditionTask where T : Component
    {
        public new T agent { get { return (T)base.agent; } }

        internal override Type agentType { get { return typeof(T); } }
    }

    // Sits on an agent and hands the Unity messages and owner events it gets to the tasks that
    // check that agent.
    public class MessageRouter : MonoBehaviour
    {
        internal List<KeyValuePair<string, ConditionTask>> listeners = new List<KeyValuePair<string, ConditionTask>>();

        void Forward(string message, params object[] args)
        {
            foreach (KeyValuePair<string, ConditionTask> listener in listeners.ToArray())
            {
                MethodInfo method = listener.Key == message ? listener.Value.GetType().GetMethod(message) : null;
                if (method != null) method.Invoke(listener.Value, args);
            }
        }

        void OnCustomEvent(EventData data) { Forward("OnCustomEvent", data); }
        void OnMouseDown() { Forward("OnMouseDown"); }
        void OnMouseUp() { Forward("OnMouseUp"); }
        void OnMouseEnter() { Forward("OnMouseEnter"); }
        void OnMouseExit() { Forward("OnMouseExit"); }
        void OnMouseOver() { Forward("OnMouseOver"); }
    }

    public abstract class Node
    {
        public string nodeComment;

        public abstract Status Tick(Component agent, Blackboard blackboard);
    }

    public class GraphOwner : MonoBehaviour
    {
        Blackboard ownBlackboard;

        public Blackboard blackboard
        {
            get { return ownBlackboard != null ? ownBlackboard : ownBlackboard = GetComponent<Blackboard>(); }
            set { ownBlackboard = value; }
        }

        public void SendEvent(string eventName) { gameObject.SendMessage("OnCustomEvent", new EventData(eventName)); }
    }
}

namespace NodeCanvas.BehaviourTrees
{
    using NodeCanvas.Framework;

    public class BehaviourTreeOwner : GraphOwner { }

    public class ConditionNode : Node
    {
        public ConditionTask condition;

        public override Status Tick(Component agent, Blackboard blackboard)
        {
            return condition.CheckCondition(agent, blackboard) ? Status.Success : Status.Failure;
        }
    }

    public class BehaviourTree : ScriptableObject
    {
        public Node primeNode;
        public Status rootStatus = Status.Resting;

        public void Tick(Component agent, Blackboard blackboard)
        {
            rootStatus = primeNode == null ? Status.Failure : primeNode.Tick(agent, blackboard);
        }

        public List<Node> GetRootNodes()
        {
            return primeNode == null ? new List<Node>() : new List<Node> { primeNode };
        }
    }
}
