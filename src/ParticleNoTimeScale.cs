/*
 * Keeps a particle system moving while the game is paused and gives it a fixed sorting order.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour 
{
	private ParticleSystem particle;
    private ParticleSystemRenderer psRenderer;

    public int sortingOrder = 1;

	void Awake () 
	{
		particle = GetComponent<ParticleSystem>();
        psRenderer = GetComponent<ParticleSystemRenderer>();
        psRenderer.sortingOrder = sortingOrder;
    }
	
	void Update () 
	{
		// Below 0.01 counts as paused. The system is advanced by real frame time, including
		// children, without restarting.
		if (Time.timeScale < 0.01f)
        {
			particle.Simulate(Time.unscaledDeltaTime, true, false);
        }
	}
}
