using UnityEngine;

public enum SimpleAIEnemyTypeSelection
{
    Soldier,
    Civilian
}

public enum SimpleAIBehaviourType
{
    Gunman,
    Melee
}

public enum SimpleAIAlertLevel
{
    Unaware,
    Aware
}

/// <summary>
/// An enemy's mind: what it is, what it focuses on, and whether it is dead or stunned. A stun
/// lasts StunDuration seconds.
/// </summary>
public class SimpleAIEnemy : MonoBehaviour
{
    public SimpleAIWeapon weapon;
    public SimpleAIEnemyTypeSelection EnemyTypeSelector;
    public SimpleAIBehaviourType BehaviourType;
    public SimpleAIAlertLevel AlertLevel;
    public Transform ActionFocus;
    public bool IsDead;
    public float StunDuration = 3f;

    float stunTimeLeft;

    void Update()
    {
        if (stunTimeLeft > 0)
            stunTimeLeft -= Time.deltaTime;
    }

    public bool IsStunned()
    {
        return stunTimeLeft > 0;
    }

    /// <summary>
    /// Falls from 1 to 0 over the stun.
    /// </summary>
    public float GetStunProgress()
    {
        return Mathf.Clamp01(stunTimeLeft / StunDuration);
    }

    /// <summary>
    /// An aware enemy sees its focus.
    /// </summary>
    public bool CanSeeCurrentActionFocus()
    {
        return ActionFocus != null && AlertLevel == SimpleAIAlertLevel.Aware;
    }

    public void Kill()
    {
        IsDead = true;
    }

    public void DropWeapon()
    {
        if (weapon != null)
            weapon.transform.SetParent(null);
        weapon = null;
    }

    public void Stun(Vector3 direction)
    {
        stunTimeLeft = StunDuration;
    }
}
