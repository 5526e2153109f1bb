// Stand-in for the Unity engine's built-in components (animation, navigation, physics, particles,
// rendering, audio, UI): a plain stand-in. They only hold the state the scripts set, so a run can
// read it back; the engine's simulation is not rebuilt.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        float Read(string key) { object v; return values.TryGetValue(key, out v) ? (float)v : 0f; }

        public void SetFloat(string id, float value) { values[id] = value; }
        public float GetFloat(string id) { return Read(id); }
        public void SetTrigger(string id) { values["trigger " + id] = true; }
        /// <summary>
        /// True once SetTrigger was called with the id, and never reset, unlike Unity, which
        /// consumes triggers.
        /// </summary>
        public bool GetBool(string id) { return values.ContainsKey("trigger " + id); }
        public void SetLayerWeight(int layer, float weight) { values["layer " + layer] = weight; }
        public float GetLayerWeight(int layer) { return Read("layer " + layer); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { values["ik position weight " + goal] = weight; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return Read("ik position weight " + goal); }
        public void SetIKRotationWeight(AvatarIKGoal goal, float weight) { values["ik rotation weight " + goal] = weight; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { values["ik position " + goal] = position; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { object v; return values.TryGetValue("ik position " + goal, out v) ? (Vector3)v : Vector3.zero; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { values["ik rotation " + goal] = rotation; }
        public void SetLookAtPosition(Vector3 position) { values["look at"] = position; }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { values["look at weight"] = weight; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// Ignores position, so there is no spin, unlike Unity, which adds torque away from the
        /// centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else velocity += force * Time.deltaTime / (mode == ForceMode.Force ? mass : 1f);
        }
    }

    public class SpringJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component { }

    public class Collider2D : Component { }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    // What the physics host hands to OnCollisionEnter, Stay and Exit.
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
    }

    public class ParticleSystem : Component
    {
        bool alive;

        public void Play() { alive = true; }
        public void Stop() { alive = false; }
        /// <summary>
        /// Ignores withChildren and reports Play until Stop, while Unity reports live particles.
        /// </summary>
        public bool IsAlive(bool withChildren) { return alive; }
    }

    public class Material : Object
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(string name) { this.name = name; }

        public Material(Material source) : this(source.name) { floats = new Dictionary<int, float>(source.floats); }

        public float GetFloat(int nameID) { float v; floats.TryGetValue(nameID, out v); return v; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[1];

        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
