/*
 * Restarts one-shot visual effects when other code raises one of the public flags. Start caches
 * each effect object's ParticleSystem. Each frame Update serves at most one flag, in fixed
 * priority order (In, In2, Out, Win), clearing it and restarting that effect object by
 * deactivating and reactivating it.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    [SerializeField]
    private GameObject Effect_In;
    [SerializeField]
    private GameObject Effect_In2;
    [SerializeField]
    private GameObject Effect_Out;
    [SerializeField]
    private GameObject Effect_Win;
    [SerializeField]
    private GameObject Effect_Win2;

    public bool flag_In;
    public bool flag_In2;
    public bool flag_Out;
    public bool flag_Win;

    [HideInInspector]
    private ParticleSystem Particle_In;
    [HideInInspector]
    private ParticleSystem Particle_In2;
    [HideInInspector]
    private ParticleSystem Particle_Out;
    [HideInInspector]
    private ParticleSystem Particle_Win;
    [HideInInspector]
    private ParticleSystem Particle_Win2;

    private void Start()
    {
        Particle_In = Effect_In.GetComponent<ParticleSystem>();

        Particle_In2 = Effect_In2.GetComponent<ParticleSystem>();

        Particle_Out = Effect_Out.GetComponent<ParticleSystem>();

        Particle_Win = Effect_Win.GetComponent<ParticleSystem>();

        Particle_Win2 = Effect_Win2.GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        // The else-if chain serves one flag per frame: with flag_In and flag_Out both set, In
        // restarts this frame and Out restarts on the next.
        if (flag_In)
        {
            flag_In = false;
            // Turning the object off before turning it on forces a fresh enable even when it is
            // already active, because SetActive(true) alone on an active object changes nothing.
            Effect_In.SetActive(false);
            Effect_In.SetActive(true);
        }
        else if (flag_In2)
        {
            flag_In2 = false;
            Effect_In2.SetActive(false);
            Effect_In2.SetActive(true);
        }
        else if (flag_Out)
        {
            flag_Out = false;
            Effect_Out.SetActive(false);
            Effect_Out.SetActive(true);
        }
        else if (flag_Win)
        {
            // A win restarts both win effect objects in the same frame.
            flag_Win = false;
            Effect_Win.SetActive(false);
            Effect_Win.SetActive(true);

            Effect_Win2.SetActive(false);
            Effect_Win2.SetActive(true);
        }
    }
}
