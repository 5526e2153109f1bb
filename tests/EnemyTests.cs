/*
 * Checks how one enemy's mind, weapon, animation controller and bullet absorbers work together.
 * Build builds a fresh enemy under an inactive root, so every component starts at once, and runs
 * one frame. A test may call Build again to start over. Each test then drives the enemy with
 * frames, SendMessage calls or direct reactions, and reads the result from the animator,
 * transforms, layers and Ragdoll.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// All set by Build and replaced each time it runs.
    /// </summary>
    SimpleAIEnemy mind;
    SimpleAIWeapon gun;
    GameObject root, body, hand, part;
    Animator animator;
    SimpleAIAnimationController controller;

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // An enemy as a scene holds it: a root with "Mind" and "Body", a gun, a hand and a body part;
    // the controller added to the root, and one frame run.
    void Build(bool animated = true, SimpleAIEnemyTypeSelection type = SimpleAIEnemyTypeSelection.Soldier)
    {
        Game.Reset();
        // Kept inactive until every component is in place, then switched on at the end of Build.
        root = Game.Inactive("Enemy");
        GameObject mindObject = Child("Mind", root);
        mind = mindObject.AddComponent<SimpleAIEnemy>();
        mind.EnemyTypeSelector = type;
        mindObject.AddComponent<NavMeshAgent>();
        mindObject.transform.position = new Vector3(5, 0, 0);
        gun = Child("Gun", mindObject).AddComponent<SimpleAIWeapon>();
        Child("Handle", gun.gameObject);
        mind.weapon = gun;
        body = Child("Body", root);
        if (animated)
            animator = body.AddComponent<Animator>();
        body.AddComponent<Biped>();
        body.AddComponent<SimpleAIBulletAbsorber>();
        hand = Child("RightHand", body);
        part = Child("Spine", body);
        part.layer = LayerMask.NameToLayer("Enemies");
        part.AddComponent<Rigidbody>().isKinematic = true;
        part.AddComponent<MimicBodyPart>().target = part.transform;
        part.AddComponent<SimpleAIBodyPartBulletAbsorber>();
        SimpleAIAnimationController added = root.AddComponent<SimpleAIAnimationController>();
        added.mind = mindObject;
        added.rightHand = hand;
        added.virtualHand = Child("Aim", mindObject).transform;
        // A 90-degree yaw turns forward (0, 0, 1) into (1, 0, 0), the ShootDirection the tests
        // expect from the gun.
        added.virtualHand.rotation = Quaternion.Euler(0, 90, 0);
        added.virtualHand.position = new Vector3(5, 1, 1);
        root.SetActive(true);
        PlayerLoop.Frame(0.1f);
        // Read from Body rather than root, because the first frame is expected to move the
        // controller there.
        controller = body.GetComponent<SimpleAIAnimationController>();
    }

    /// <summary>
    /// Only the bullet's name differs between callers, and it decides the outcome: EnemyBullet
    /// leaves the enemy unharmed, while PlayerBullet kills it.
    /// </summary>
    static Collision Hit(string bulletName, Vector3 velocity)
    {
        GameObject bullet = new GameObject(bulletName);
        bullet.AddComponent<Bullet>().punchingPower = 0.5f;
        return new Collision { gameObject = bullet, relativeVelocity = velocity, contacts = new[] { new ContactPoint { normal = new Vector3(1, 0, 0) } } };
    }

    /// <summary>
    /// The ragdoll counts as on once the spine's Rigidbody is no longer kinematic.
    /// </summary>
    bool Ragdoll { get { return !part.GetComponent<Rigidbody>().isKinematic; } }

    [Fact]
    public void StartMovesTheControllerToTheBodyWithItsFields()
    {
        Build();
        Assert.Null(root.GetComponent<SimpleAIAnimationController>());
        Assert.Same(hand, controller.rightHand);
        Assert.Same(hand.transform, gun.transform.parent);
        Assert.True(gun.transform.localRotation == Quaternion.identity);

        Build(animated: false);
        // Without an Animator, the gun is expected to take a 90-degree pitch in the hand instead
        // of the identity rotation.
        Assert.True(gun.transform.localRotation == Quaternion.Euler(90, 0, 0));
        mind.Kill();
        PlayerLoop.Frame();
        Assert.True(root == null);
    }

    [Fact]
    public void EachFrameFollowsTheMindAndTheAgent()
    {
        Build(type: SimpleAIEnemyTypeSelection.Civilian);
        // A civilian's gun is not moved into the hand, yet its death still ends in ragdoll.
        Assert.NotSame(hand.transform, gun.transform.parent);
        mind.Kill();
        PlayerLoop.Frame();
        Assert.True(Ragdoll);

        Build();
        Assert.Equal(new Vector3(1, 0, 0), gun.ShootDirection);
        Assert.Equal(new Vector3(5, 0, 0), body.transform.position);
        mind.GetComponent<NavMeshAgent>().velocity = new Vector3(0, 1, -3);
        gun.ShootHappened = true;
        PlayerLoop.Frame();
        // A pending shot is consumed in one frame: the Shoot bool is set and the flag is cleared.
        Assert.True(animator.GetBool("Shoot") && !gun.ShootHappened);
        Assert.Equal(1, animator.GetLayerWeight(1));
        // Speed is the full magnitude of (0, 1, -3), sqrt(1 + 9) ≈ 3.162, while the body turns to
        // (0, 0, -1), its horizontal direction.
        Assert.Equal(3.162f, animator.GetFloat("Speed"), 3);
        Assert.Equal(180, animator.GetFloat("AimMoveAngle"), 1);
        Assert.Equal(new Vector3(0, 0, -1), body.transform.forward);

        mind.ActionFocus = new GameObject("Player").transform;
        mind.ActionFocus.position = new Vector3(5, 9, 4);
        mind.AlertLevel = SimpleAIAlertLevel.Aware;
        body.SendMessage("OnAnimatorIK", 0);
        // Right after the focus and alert level change, the IK weight is still 0; it becomes 0.2
        // after a frame has run.
        Assert.Equal(0, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        PlayerLoop.Frame();
        // Seen from (5, 0, 0), the focus at (5, 9, 4) lies along +z once height is ignored, so the
        // body turns to (0, 0, 1).
        Assert.Equal(new Vector3(0, 0, 1), body.transform.forward);
        body.SendMessage("OnAnimatorIK", 0);
        Assert.Equal(0.2f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Assert.Equal(controller.virtualHand.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void PlayersBulletKillsAndKicksTheHitPartOnce()
    {
        Build();
        Collision enemyShot = Hit("EnemyBullet", new Vector3(0, 0, 10));
        part.SendMessage("OnCollisionEnter", enemyShot);
        body.SendMessage("OnCollisionEnter", enemyShot);
        PlayerLoop.Frame();
        // Enemy bullets on the part and on the body leave the enemy alive and out of ragdoll, and
        // the bullet object stays.
        Assert.False(mind.IsDead || Ragdoll);
        Assert.True(enemyShot.gameObject != null);

        Collision shot = Hit("PlayerBullet", new Vector3(0, 0, 10));
        part.SendMessage("OnCollisionEnter", shot);
        // A player bullet kills at once, and the body's absorber keeps the very collision it came
        // from.
        Assert.True(mind.IsDead);
        Assert.Same(shot, body.GetComponent<SimpleAIBulletAbsorber>().bulletImpactInfo.collisionInfo);
        PlayerLoop.Frames(2);
        Assert.True(shot.gameObject == null);
        Assert.True(Ragdoll && !animator.enabled);
        // Two frames later the bullet is destroyed, and a relative velocity of (0, 0, 10) has left
        // the part moving at (0, 0, 1000).
        Assert.Equal(new Vector3(0, 0, 1000), part.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void StunRagdollsAndGetsUpOnce()
    {
        Build();
        part.GetComponent<SimpleAIBodyPartBulletAbsorber>().TakeDownAttackReaction(Vector3.forward);
        // The takedown drops the gun from the hand immediately.
        Assert.Null(gun.transform.parent);
        PlayerLoop.Frame(0.1f);
        Assert.True(Ragdoll && !animator.enabled && !mind.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(LayerMask.NameToLayer("DeadEnemies"), part.layer);
        PlayerLoop.Frames(8, 0.1f);
        // At 0.9 s the enemy is still down. The frame reaching 1.0 s makes it get up, turns the
        // animator and agent back on, sets GetUp and restores the Enemies layer.
        Assert.True(Ragdoll);
        PlayerLoop.Frame(0.1f);
        Assert.True(!Ragdoll && animator.enabled && mind.GetComponent<NavMeshAgent>().enabled && animator.GetBool("GetUp"));
        Assert.Equal(LayerMask.NameToLayer("Enemies"), part.layer);

        Build();
        SimpleAIBulletAbsorber absorber = body.GetComponent<SimpleAIBulletAbsorber>();
        absorber.ObjectHitReaction(new SimpleKickParameters { collisionInfo = Hit("Crate", Vector3.zero), relativeVelocity = new Vector3(0, 0, 5), punchingPower = 1, ragdollSource = part.GetComponent<MimicBodyPart>() });
        Assert.True(mind.IsStunned() && mind.weapon == null);
        PlayerLoop.Frame();
        // A crate hit with relative velocity (0, 0, 5) and punching power 1 leaves the part moving
        // at (0, 0, 20) after a frame.
        Assert.Equal(new Vector3(0, 0, 20), part.GetComponent<Rigidbody>().velocity);

        Build();
        part.GetComponent<SimpleAIBodyPartBulletAbsorber>().KatanaAttackReaction(Vector3.forward);
        // A katana hit kills at once and also drops the weapon.
        Assert.True(mind.IsDead && mind.weapon == null);
    }

    [Fact]
    public void BodyPartWithoutAnAbsorberRemovesItself()
    {
        Game.Reset();
        GameObject loose = new GameObject("Loose");
        loose.AddComponent<SimpleAIBodyPartBulletAbsorber>();
        PlayerLoop.Frame();
        // With no SimpleAIBulletAbsorber above it, the part absorber removes itself after one
        // frame.
        Assert.Null(loose.GetComponent<SimpleAIBodyPartBulletAbsorber>());
    }

    [Fact]
    public void LookAtRisesHoldsAndFallsAndTheTKeyTogglesTheRagdoll()
    {
        Build();
        Transform target = new GameObject("Target").transform;
        controller.LookAtThing(target, 2);
        PlayerLoop.Frames(4, 0.25f);
        Assert.Equal(0.6f, controller.lookAtWeight, 4);
        controller.LookAtThing(target, 2);
        // Repeating the call restarts the hold. Two seconds later the weight is still 0.6, half a
        // second later it is falling, and another half second brings it to 0.
        PlayerLoop.Frames(8, 0.25f);
        Assert.Equal(0.6f, controller.lookAtWeight, 4);
        PlayerLoop.Frames(2, 0.25f);
        Assert.True(controller.lookAtWeight < 0.6f);
        PlayerLoop.Frames(2, 0.25f);
        Assert.Equal(0, controller.lookAtWeight, 4);

        // Each frame pressing T flips the ragdoll and switches the animator the opposite way.
        PlayerLoop.Frame(0.1f, KeyCode.T);
        Assert.True(Ragdoll && !animator.enabled);
        PlayerLoop.Frame(0.1f, KeyCode.T);
        Assert.True(!Ragdoll && animator.enabled);
    }
}
