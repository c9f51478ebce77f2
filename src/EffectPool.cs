/*
 * Keeps fixed pools of particle effects that other code plays at a transform's position, reaching
 * them through the static instance set in Awake. Each ActiveEffect method scans its pool for the
 * first system that is not playing, swaps that slot's material by id where it has one, moves the
 * slot's transform to the target and plays it. The parallel lists of systems, renderers and
 * transforms are read with the same index, so each must be at least as long as the ParticleSystem
 * list being scanned. SetScale and SetEffectColor restyle whole pools at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPool : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if more than one pool wakes, callers reach the last one.
    /// </summary>
    public static EffectPool instance;
    [SerializeField]
    private List<GameObject> Obj_In;
    [SerializeField]
    private List<GameObject> Obj_In2;
    [SerializeField]
    private List<GameObject> Obj_Out;
    [SerializeField]
    private List<GameObject> Obj_Win2;
    [SerializeField]
    private List<ParticleSystemRenderer> ParticleSystemRenderer_In;
    [SerializeField]
    private List<ParticleSystemRenderer> ParticleSystemRenderer_Out;
    [SerializeField]
    private List<ParticleSystemRenderer> ParticleSystemRenderer_Win2;
    [SerializeField]
    private List<ParticleSystem> Particle_In;
    [SerializeField]
    private List<ParticleSystem> Particle_In2;
    [SerializeField]
    private List<ParticleSystem> Particle_Out;
    [SerializeField]
    private List<ParticleSystem> Particle_Win;
    [SerializeField]
    private List<ParticleSystem> Particle_Win2;
    [SerializeField]
    private List<Transform> TrfEffectIn;
    [SerializeField]
    private List<Transform> TrfEffectIn2;
    [SerializeField]
    private List<Transform> TrfEffectOut;
    [SerializeField]
    private List<Transform> TrfEffectWin;
    [SerializeField]
    private List<Transform> TrfEffectWin2;
    [SerializeField]
    private Material noTron;
    [SerializeField]
    private Material diRaDots;
    [SerializeField]
    private Material atlas_big_modular_ADD;
    [SerializeField]
    private Material againIn;
    [SerializeField]
    private Material againOut;
    [SerializeField]
    private Material diVaoMix;
    [SerializeField]
    private Material diRaMix;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Scales every pooled object uniformly by id times a per-pool factor; for id 2 the In, In2,
    /// Out and Win2 objects get scales of 1.5, 1.125, 0.75 and 1.5.
    /// </summary>
    public void SetScale(float id)
    {
        foreach (GameObject i in Obj_In)
        {
            i.transform.localScale = id * 0.75f * Vector3.one;
        }

        foreach (GameObject i in Obj_In2)
        {
            i.transform.localScale = id * 0.5625f * Vector3.one;
        }

        foreach (GameObject i in Obj_Out)
        {
            i.transform.localScale = id * 0.375f * Vector3.one;
        }

        foreach (GameObject i in Obj_Win2)
        {
            i.transform.localScale = id * 0.75f * Vector3.one;
        }
    }

    /// <summary>
    /// Gives every pooled system the same start color. The two win pools also get a
    /// color-over-lifetime gradient that keeps col but fades alpha from 1 to 0, and start delays of
    /// 0.08 s and 1.2 s, so after Play a Win2 system begins emitting later than a Win system.
    /// </summary>
    public void SetEffectColor(Color col)
    {
        foreach (ParticleSystem i in Particle_In)
        {
            i.startColor = col;
        }

        foreach (ParticleSystem i in Particle_In2)
        {
            i.startColor = col;
        }

        foreach (ParticleSystem i in Particle_Out)
        {
            i.startColor = col;
        }

        foreach (ParticleSystem i in Particle_Win)
        {
            i.startColor = col;
            var col1 = i.colorOverLifetime;
            col1.enabled = true;
            Gradient g1 = new Gradient();
            g1.SetKeys(new GradientColorKey[] { new GradientColorKey(col, 0.0f), new GradientColorKey(col, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) });
            col1.color = g1;
            i.startColor = col;
            i.startDelay = 0.08f;
        }

        foreach (ParticleSystem i in Particle_Win2)
        {
            i.startColor = col;
            var col1 = i.colorOverLifetime;
            col1.enabled = true;
            Gradient g1 = new Gradient();
            g1.SetKeys(new GradientColorKey[] { new GradientColorKey(col, 0.0f), new GradientColorKey(col, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) });
            col1.color = g1;
            i.startColor = col;
            i.startDelay = 1.2f;
        }
    }

    /// <summary>
    /// Only Particle_In's state picks the slot; the In2 system at the same index is moved and
    /// played with it, whatever that system is doing. An id other than 1, 2 or 3 keeps the slot's
    /// last material, and when every slot is playing the call does nothing.
    /// </summary>
    public void ActiveEffectIn(Transform trf,int id)
    {
        for (int i = 0; i < Particle_In.Count; i++)
        {
            if (!Particle_In[i].isPlaying)
            {
                if (id == 1)
                {
                    ParticleSystemRenderer_In[i].material = noTron;
                }
                else if (id == 2)
                {
                    ParticleSystemRenderer_In[i].material = againIn;
                }
                else if (id == 3)
                {
                    ParticleSystemRenderer_In[i].material = diVaoMix;
                }
                TrfEffectIn[i].position = trf.position;
                Particle_In[i].Play();
                TrfEffectIn2[i].position = trf.position;
                Particle_In2[i].Play();
                // Stopping at the first free slot plays exactly one effect per call.
                break;
            }
        }
    }
    /// <summary>
    /// Uses the same first-free-slot scan as ActiveEffectIn over the Out pool, with its own set of
    /// three materials.
    /// </summary>
    public void ActiveEffectOut(Transform trf , int id)
    {
        for (int i = 0; i < Particle_Out.Count; i++)
        {
            if (!Particle_Out[i].isPlaying)
            {
                if (id == 1)
                {
                    ParticleSystemRenderer_Out[i].material = diRaDots;
                }
                else if (id == 2)
                {
                    ParticleSystemRenderer_Out[i].material = againOut;
                }
                else if (id == 3)
                {
                    ParticleSystemRenderer_Out[i].material = diRaMix;
                }
                TrfEffectOut[i].position = trf.position;
                Particle_Out[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Win slots take no material change; only their position and playback are set.
    /// </summary>
    public void ActiveEffectWin(Transform trf)
    {
        for (int i = 0; i < Particle_Win.Count; i++)
        {
            if (!Particle_Win[i].isPlaying)
            {
                TrfEffectWin[i].position = trf.position;
                Particle_Win[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// Uses the same three materials as ActiveEffectOut for ids 1 to 3; when every Win2 slot is
    /// busy, nothing is played.
    /// </summary>
    public void ActiveEffectWin2(Transform trf, int id)
    {
        for (int i = 0; i < Particle_Win2.Count; i++)
        {
            if (!Particle_Win2[i].isPlaying)
            {
                if (id == 1)
                {
                    ParticleSystemRenderer_Win2[i].material = diRaDots;
                }
                else if (id == 2)
                {
                    ParticleSystemRenderer_Win2[i].material = againOut;
                }
                else if (id == 3)
                {
                    ParticleSystemRenderer_Win2[i].material = diRaMix;
                }
                TrfEffectWin2[i].position = trf.position;
                Particle_Win2[i].Play();
                break;
            }
        }
    }
}
