/*
 * A pooled effect that returns itself to the pool once its particles and lights have both
 * finished. Particles count as finished either after LifeTime seconds, when CustomLifeTime is set,
 * or once no listed system is alive. Lights report through OnLightAnimEnd, hooked up in Awake.
 * OnPoolExit resets the state for the next use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlesControler : MonoBehaviour, IPoolable 
{
    public List<ParticleSystem> Particles = new List<ParticleSystem>();
    public List<SimpleXulmAnimateLight> Lights = new List<SimpleXulmAnimateLight>();

    /// <summary>
    /// Read only when CustomLifeTime is true. Otherwise the particle systems themselves decide when
    /// the effect is done.
    /// </summary>
    public float LifeTime = 0.0f;
	public bool CustomLifeTime = false;

    float elapsedTime = 0f;

    bool particlesDone = false;
    bool lightsDone = false;

    public void Awake()
    {
        for(int i = 0; i < Lights.Count; ++i)
        {
            SimpleXulmAnimateLight light = Lights[i];
            // Each light calls back here when its animation ends, which is the only place
            // lightsDone becomes true during play.
            light.OnAnimEnd = OnLightAnimEnd;
        }
    }
	
    public void Update()
    {
        if (!particlesDone)
        {
            if (CustomLifeTime)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= LifeTime)
                    particlesDone = true;
            }
            else
            {
                particlesDone = CheckParticles();
            }
        }

        // Both flags must be set. Update only ever advances the particle flag.
        if (IsReady())
        {
            PoolerScript.Instance.PoolObject(gameObject);
        }
    }

    public void OnLightAnimEnd()
    {
        // Whichever light finishes last sees every target inactive and sets the flag. Earlier
        // callbacks leave it unchanged.
        if (CheckLights())
            lightsDone = true;
    }

    public bool CheckParticles()
    {
        bool result = true;
        for(int i = 0; i < Particles.Count; ++i)
        {
            ParticleSystem sys = Particles[i];
            // IsAlive(false) checks only this system, not its children. One live system keeps the
            // effect running, and an empty list counts as finished.
            if (sys.IsAlive(false))
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public bool CheckLights()
    {
        bool result = true;
        for (int i = 0; i < Lights.Count; ++i)
        {
            SimpleXulmAnimateLight sys = Lights[i];
            // A light counts as done once its target is no longer active and enabled.
            if (sys.target.isActiveAndEnabled)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public void OnPoolEnter()
    {
        return;
    }

    public void OnPoolExit()
    {
        // Empty lists count as done immediately. For example, an effect with no lights returns to
        // the pool as soon as its particles finish.
        particlesDone = Particles.Count == 0;
        lightsDone = Lights.Count == 0;
        elapsedTime = 0f;
    }

    public bool IsReady()
    {
        return particlesDone && lightsDone;
    }
}
