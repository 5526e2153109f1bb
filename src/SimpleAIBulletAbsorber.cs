/*
 * Turns hits on an enemy's body into reactions on its mind. SimpleAIBodyPartBulletAbsorber on each
 * limb passes bullet contacts and takedown or katana hits to the SimpleAIBulletAbsorber found in
 * its parents. That absorber stores the hit in SimpleKickParameters and kills, stuns or disarms
 * the SimpleAIEnemy on the sibling "Mind" object. Bullets whose names start with "Enemy" are
 * filtered out before OnBulletEnter. SimpleAIAnimationController later reads the stored hits to
 * push the ragdoll.
 */
using UnityEngine;

/// <summary>
/// One hit: contact point, relative velocity, bullet power, the struck rigidbody and its ragdoll
/// part.
/// </summary>
public class SimpleKickParameters
{
    public Rigidbody kickElement;
    public Vector3 kickPoint;
    public Vector3 relativeVelocity;
    public Vector3 initialKickElementPosition;
    public float punchingPower;
    public Collision collisionInfo;
    public MimicBodyPart ragdollSource;	
}

public class SimpleAIBodyPartBulletAbsorber : MonoBehaviour
{
    SimpleAIBulletAbsorber bulletAbsorber;

    void Start()
    {
        // GetComponentInParent also checks this object itself; a limb with no absorber above it
        // removes its own component.
        bulletAbsorber = this.GetComponentInParent<SimpleAIBulletAbsorber>();
        if (bulletAbsorber == null)
        {
            Destroy(this);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Enter handles bullets and objects, while Stay and Exit handle bullets only; an exit has no
    /// contact and reports nothing. One bullet touching over several physics steps therefore
    /// reports more than once.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        HandleBulletCollision(col);
        HandleObjectCollision(col);
    }

    void OnCollisionStay(Collision col)
    {
        HandleBulletCollision(col);
    }

    void OnCollisionExit(Collision col)
    {
        HandleBulletCollision(col);
    }

    void HandleBulletCollision(Collision col)
    {
        Bullet bullet = col.gameObject.GetComponent<Bullet>();
        if (bullet != null && col.contacts.Length > 0)
        {
            // Bullets whose names start with "Enemy" are ignored. Bullet names need at least five
            // characters for Substring. An exit has no contact, so it reports nothing.
            if (bullet.name.Substring(0, "Enemy".Length) != "Enemy")
            {
                bulletAbsorber.OnBulletEnter(new SimpleKickParameters()
                {
                    collisionInfo = col,
                    kickPoint = col.contacts[0].point,
                    relativeVelocity = col.relativeVelocity,
                    kickElement = GetComponent<Rigidbody>(),
                    punchingPower = bullet.punchingPower,
                    ragdollSource = GetComponent<MimicBodyPart>()
                });
            }
        }
    }

    void HandleObjectCollision(Collision col)
    {

    }

    public void TakeDownAttackReaction(Vector3 pushDirection)
    {
        // Limb-level reactions pass straight to the shared absorber.
        bulletAbsorber.OnTakedown(pushDirection);
    }

    public void KatanaAttackReaction(Vector3 pushDirection)
    {
        bulletAbsorber.OnKatana(pushDirection);
    }
}

public class SimpleAIBulletAbsorber : MonoBehaviour
{
    SimpleAIEnemy owner;

    [HideInInspector]
    public SimpleKickParameters bulletImpactInfo;

    [HideInInspector]
    public SimpleKickParameters stunImpactInfo;

    void Start()
    {
        // The mind is looked up as the child "Mind" of this object's parent.
        owner = transform.parent.Find("Mind").GetComponent<SimpleAIEnemy>();
    }

    void Update()
    {

    }

    internal void OnBulletEnter(SimpleKickParameters col)
    {
        // The hit is stored before the checks, so the animation controller gets it for the death
        // push; the bullet is destroyed either way, but only a non-Enemy bullet kills.
        bulletImpactInfo = col;
        Bullet bullet = col.collisionInfo.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            if (bullet.name.Substring(0, "Enemy".Length) != "Enemy")
            {
                owner.Kill();
                Destroy(bullet.gameObject);
            }
            else
            {
                Destroy(bullet.gameObject);
            }
        }
    }

    void OnCollisionStay(Collision col)
    {
        // The root object reacts to its own collisions the same way the limbs do.
        Bullet bullet = col.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            if (bullet.name.Substring(0, "Enemy".Length) != "Enemy")
            {
                OnBulletEnter(new SimpleKickParameters()
                {
                    collisionInfo = col,
                    kickPoint = col.contacts[0].point,
                    relativeVelocity = col.relativeVelocity,
                    kickElement = GetComponent<Rigidbody>(),
                    punchingPower = bullet.punchingPower,
                    ragdollSource = GetComponent<MimicBodyPart>()
                });
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        Bullet bullet = col.gameObject.GetComponent<Bullet>();
        if (bullet != null)
        {
            if (bullet.name.Substring(0, "Enemy".Length) != "Enemy")
            {
                OnBulletEnter(new SimpleKickParameters()
                {
                    collisionInfo = col,
                    kickPoint = col.contacts[0].point,
                    relativeVelocity = col.relativeVelocity,
                    kickElement = GetComponent<Rigidbody>(),
                    punchingPower = bullet.punchingPower,
                    ragdollSource = GetComponent<MimicBodyPart>()
                });
            }
        }

        GunPickup pickup = col.gameObject.GetComponent<GunPickup>();
        if (pickup != null)
        {
        }
    }

    void OnCollisionExit(Collision col)
    {
        Bullet bullet = col.gameObject.GetComponent<Bullet>();
        if (bullet != null && col.contacts.Length > 0)
        {
            if (bullet.name.Substring(0, "Enemy".Length) != "Enemy")
            {
                OnBulletEnter(new SimpleKickParameters()
                {
                    collisionInfo = col,
                    kickPoint = col.contacts[0].point,
                    relativeVelocity = col.relativeVelocity,
                    kickElement = GetComponent<Rigidbody>(),
                    punchingPower = bullet.punchingPower,
                    ragdollSource = GetComponent<MimicBodyPart>()
                });
            }
        }
    }

    /// <summary>
    /// A takedown disarms and stuns, pushing in the given direction.
    /// </summary>
    public void OnTakedown(Vector3 pushDirection)
    {
        owner.DropWeapon();
        owner.Stun(pushDirection);
    }

    /// <summary>
    /// A katana hit disarms and kills.
    /// </summary>
    public void OnKatana(Vector3 pushDirection)
    {
        owner.DropWeapon();
        owner.Kill();
    }

    /// <summary>
    /// These match the limb method names, so either component can receive the same reaction calls.
    /// </summary>
    public void TakeDownAttackReaction(Vector3 pushDirection)
    {
        OnTakedown(pushDirection);
    }

    public void KatanaAttackReaction(Vector3 pushDirection)
    {
        OnKatana(pushDirection);
    }

    public void ObjectHitReaction(SimpleKickParameters col)
    {
        owner.DropWeapon();
        // The hit is stored for the animation controller's stun push, and the stun direction is
        // the first contact's normal, so the collision needs at least one contact.
        stunImpactInfo = col;
        owner.Stun(col.collisionInfo.contacts[0].normal);
    }
}
