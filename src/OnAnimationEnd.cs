/*
 * Logs a message whenever the animator leaves the state this behaviour is attached to.
 */
using UnityEngine;

public class OnAnimationEnd : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("car animation end");
    }
}
