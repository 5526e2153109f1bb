/*
 * Drives the visible body of an AI enemy from the state of its separate mind object. On the first
 * Start the component adds a copy of itself to the child named "Body" and destroys the original,
 * so the work runs on the body. Each frame it feeds speed and aim angle to the Animator, attaches
 * the AI's weapon to the right hand, passes on the aim direction and shot triggers, and reads the
 * mind's alert, death and stun state to switch between animation and ragdoll. LateUpdate then
 * turns the body toward the action focus or the movement direction. Without an Animator it runs in
 * capsule mode, skipping animation and IK.
 */
using Holoville.HOTween;
using UnityEngine;

public class SimpleAIAnimationController : MonoBehaviour
{
    [ShowInDebug]
    public GameObject mind;
    [ShowInDebug]
    public GameObject rightHand;

    private GameObject gun;
    private GameObject handle;

    private SimpleAIEnemy ai;
    private Animator animator;
    private NavMeshAgent agent;

    [ShowInDebug]
    public Transform virtualHand;

    private float rootCurrentY;

    private Tweener lookAtTweener;
    private Tweener lookAtTweenerBack;

    float weaponOffsetLast;

    Vector3 smoothAgentVelocity;
    SimpleAIBulletAbsorber bulletAbsorber;

    [ShowInDebug]
    bool GunfightMode;

    [ShowInDebug]
    public Transform lookAt;

    [ShowInDebug]
    public float lookAtWeight = 0;

    /// <summary>
    /// False on the original component; the copy on Body is set true so its Start does not copy
    /// again.
    /// </summary>
    bool movedToBody;

    /// <summary>
    /// True when this object has no Animator; animation, IK and ragdoll steps are then skipped.
    /// </summary>
    bool capsuleMode = false;

    /// <summary>
    /// Stun state from the previous frame, used to detect when a stun starts and ends.
    /// </summary>
    bool wasStunned;

    /// <summary>
    /// State of the T-key debug ragdoll toggle.
    /// </summary>
    bool ragdollEnabled;

    void Awake()
    {
    }

    void Start()
    {
        if (!movedToBody)
        {
            // The original removes itself immediately and returns before touching the mind or
            // Animator.
            var anim = transform.FindChild("Body").gameObject.AddComponent<SimpleAIAnimationController>(this);
            anim.movedToBody = true;
            DestroyImmediate(this);
            return;
        }

        ai = mind.GetComponent<SimpleAIEnemy>();
        animator = GetComponent<Animator>();
        if (animator == null)
        {
            capsuleMode = true;
        }
        agent = mind.GetComponent<NavMeshAgent>();

        if (capsuleMode)
        {
        }
    }

    void Update()
    {
        UpdateAnimator();
        // FindWeaponParts runs before UpdateWeapon, so on the first frame with a weapon it is
        // already parented before aiming.
        FindWeaponParts();
        UpdateWeapon();
        ScrapInfoFromMind();
        DebugStuff();
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (capsuleMode)
            return;

        if (ai.IsStunned() || ai.IsDead)
            return;

        // While a handle exists in gunfight mode, the right hand is pulled 20% toward virtualHand;
        // the look-at uses the tweened weight with body 0.4 and head 0.6.
        if (handle != null && GunfightMode)
        {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.2f);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0.2f);
                animator.SetIKPosition(AvatarIKGoal.RightHand, virtualHand.transform.position);
                animator.SetIKRotation(AvatarIKGoal.RightHand, virtualHand.transform.rotation);
        }

        if (lookAt != null)
        {
            animator.SetLookAtPosition(lookAt.position);
            animator.SetLookAtWeight(lookAtWeight, .4f, .6f);
        }
    }

    public void LookAtThing(Transform position, float time)
    {
        lookAt = position;

        if (lookAtTweener != null)
            lookAtTweener.Kill();
        if (lookAtTweenerBack != null)
            lookAtTweenerBack.Kill();

        // The weight eases to 0.6 over time/2 and, after a delay of time, back to 0 over time/2;
        // with time 2 it peaks at 1s, holds until 2s and is 0 by 3s. Earlier tweens are killed
        // first, so a new call restarts the cycle.
        lookAtTweener = HOTween.To(this, time / 2f, new TweenParms()
            .Prop("lookAtWeight", 0.6f)
            .UpdateType(UpdateType.Update)
            .Ease(EaseType.EaseOutBack)
            .AutoKill(true)
        );

        lookAtTweenerBack = HOTween.To(this, time / 2f, new TweenParms()
            .Prop("lookAtWeight", 0f)
            .UpdateType(UpdateType.Update)
            .Ease(EaseType.EaseOutBack)
            .AutoKill(true)
            .Delay(time)
        );
    }

    void UpdateWeapon()
    {
        if (gun == null)
            return;
        gun.GetComponent<SimpleAIWeapon>().ShootDirection = virtualHand.forward;
        // ShootHappened is consumed here: one shot fires the Shoot trigger, raises layer 1 to full
        // weight, and clears the flag.
        if (gun.GetComponent<SimpleAIWeapon>().ShootHappened == true && capsuleMode == false)
        {
            animator.SetTrigger("Shoot");
            animator.SetLayerWeight(1, 1f);
            gun.GetComponent<SimpleAIWeapon>().ShootHappened = false;
        }
    }

    void UpdateAnimator()
    {
        if (capsuleMode)
            return;

        Vector3 moveDirection = ai.GetComponent<NavMeshAgent>().velocity;
        moveDirection.y = 0;
        moveDirection.Normalize();

        Vector3 facing = transform.forward;
        facing.y = 0;
        facing.Normalize();

        // Exponential smoothing: each frame keeps 90% of the old value and adds 10% of the new
        // direction, so a steady direction reaches about 65% after 10 frames (1 - 0.9^10).
        smoothAgentVelocity = smoothAgentVelocity * 0.9f;
        smoothAgentVelocity = smoothAgentVelocity + moveDirection * 0.1f;

        Debug.DrawRay(transform.position, facing * 10, Color.cyan);
        Debug.DrawRay(transform.position, smoothAgentVelocity * 10, Color.yellow);
        // The size of the angle (0 to 180) comes from the raw move direction and its sign from the
        // smoothed velocity's cross with facing; Mathf.Sign gives +1 when the cross is 0.
        float aimMoveAngle = Vector3.Angle(moveDirection, facing) * Mathf.Sign(Vector3.Cross(smoothAgentVelocity, facing).y);
        animator.SetFloat("AimMoveAngle", aimMoveAngle);
        animator.SetFloat("Speed", ai.GetComponent<NavMeshAgent>().velocity.magnitude);   
     }

    void FindWeaponParts()
    {
        // Civilians have no weapon to attach.
        if (ai.EnemyTypeSelector == SimpleAIEnemyTypeSelection.Civilian)
            return;

        if (gun == null)
        {
            // The weapon is reparented to the right hand with zero offset; capsule mode tilts it
            // 90 degrees about x.
            gun = ai.weapon.gameObject;
            gun.transform.parent = rightHand.transform;
            gun.transform.localPosition = Vector3.zero;
            gun.transform.localRotation = Quaternion.identity;

            if (capsuleMode)
            {
                gun.transform.localRotation = Quaternion.Euler(90, 0, 0);
            }
        }
        if (handle == null)
        {
            if (gun.transform.FindChild("Handle") != null)
            {
                handle = gun.transform.FindChild("Handle").gameObject;
            }
        }
    }

    void UpdateBodyRotation()
    {
        // The body snaps to the agent's position, and the target's height is flattened so it turns
        // only about the vertical axis.
        transform.position = agent.transform.position;
        Vector3 dir;
        if (ai.CanSeeCurrentActionFocus())
        {
            dir = ai.ActionFocus.position;
        }
        else
        {
            dir = transform.position + agent.velocity;
        }
        dir.y = transform.position.y;
        transform.LookAt(dir);
    }

    void LateUpdate()
    {
        UpdateBodyRotation();
    }

    void ScrapInfoFromMind()
    {
        // Gunfight mode, which enables the hand IK, holds only for an aware Gunman.
        if (ai.BehaviourType == SimpleAIBehaviourType.Gunman && ai.AlertLevel == SimpleAIAlertLevel.Aware)
        {
            GunfightMode = true;
        }
        else
        {
            GunfightMode = false;   
        }

        // On death the ragdoll takes over and the bullet impulse is applied; since AddBulletImpact
        // clears the stored hit, the push happens once even though this runs every frame. The
        // return skips stun handling.
        if (ai.IsDead && capsuleMode == false)
        {
            GetComponent<Biped>().EnableRagdoll();
            GunfightMode = false;
            GetComponent<Biped>().animator.enabled = false;
            AddBulletImpact();
            return;
        }
        else if (ai.IsDead && capsuleMode == true)
        {
            // In capsule mode the whole enemy, the parent object, is removed at once.
            DestroyImmediate(transform.parent.gameObject);
        }

        // Runs only on the frame the stun begins: ragdoll on, animator and agent off, stun push
        // applied, and layers moved to DeadEnemies.
        if (ai.IsStunned() && wasStunned == false && capsuleMode == false)
        {
            GetComponent<Biped>().EnableRagdoll();
            GunfightMode = false;
            GetComponent<Biped>().animator.enabled = false;
            AddStunImpact();
            agent.enabled = false;
            ChangeLayerToDead();
        }
      
        // The get-up fires once the stun progress drops below 0.7 while still stunned and the
        // animator is off; re-enabling the animator stops it repeating.
        if (ai.GetStunProgress() < 0.7f && wasStunned && capsuleMode == false && GetComponent<Biped>().animator.enabled == false)
        {
            GetComponent<Biped>().GetUp();
            GetComponent<Biped>().animator.enabled = true;
            agent.enabled = true;
            ChangeLayerToAlive();
        }
        wasStunned = ai.IsStunned();
    }

    void AddBulletImpact()
    {
        SimpleKickParameters kiks = GetComponent<SimpleAIBulletAbsorber>().bulletImpactInfo;
        if (kiks == null)
            return;

        // The impulse is the unit hit direction times punchingPower times 2000; a punchingPower of
        // 0.5 gives magnitude 1000.
        Vector3 kickForceAndDirection = kiks.relativeVelocity.normalized * kiks.punchingPower * 2000;
        kiks.ragdollSource.target.GetComponent<Rigidbody>().AddForceAtPosition(kickForceAndDirection, kiks.kickPoint, ForceMode.Impulse);
        Debug.Log("kickpower: " + kickForceAndDirection.magnitude);
        GetComponent<SimpleAIBulletAbsorber>().bulletImpactInfo = null;
    }

    void AddStunImpact()
    {
        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
        SimpleKickParameters kiks = GetComponent<SimpleAIBulletAbsorber>().stunImpactInfo;
        if (kiks == null)
            return;

        // This uses the raw relative velocity, so faster hits push harder: speed 10 with power 1
        // gives magnitude 40.
        Vector3 kickForceAndDirection = kiks.relativeVelocity * kiks.punchingPower * 4;
        kiks.ragdollSource.target.GetComponent<Rigidbody>().AddForceAtPosition(kickForceAndDirection, kiks.kickPoint, ForceMode.Impulse);
        kiks = null;
    }

    void DebugStuff()
    {
        // The T key swaps between ragdoll and animation for testing.
        if (Input.GetKeyDown(KeyCode.T))
        {
            if (ragdollEnabled)
            {
                GetComponent<Biped>().DisableRagdoll();
                GunfightMode = true;
                GetComponent<Biped>().animator.enabled = true;
            }
            else
            {
                GetComponent<Biped>().EnableRagdoll();
                GunfightMode = false;
                GetComponent<Biped>().animator.enabled = false;
            }
            ragdollEnabled = !ragdollEnabled;
        }
    }

    void ChangeLayerToDead()
    {
        // Searches the whole enemy hierarchy under the parent, the mind included, and moves only
        // objects on the Enemies layer.
        foreach (Transform child in transform.parent.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject.layer == LayerMask.NameToLayer("Enemies"))
            {
                child.gameObject.layer = LayerMask.NameToLayer("DeadEnemies");
            }
        }
    }

    void ChangeLayerToAlive()
    {
        foreach (Transform child in transform.parent.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject.layer == LayerMask.NameToLayer("DeadEnemies"))
            {
                child.gameObject.layer = LayerMask.NameToLayer("Enemies");
            }
        }
    }
}
