using UnityEngine;

public class LANROREX_Particles : MonoBehaviour {


    // Particles
    public Transform trsfParticleHitBig;
    public Transform trsfParticleHit;
    public Transform trsfParticleHitSmall;
    public Transform trsfParticleLightning;
    public Transform trsfParticleLightningBig;

    // Particle explosions
    public Transform trsfParticleBlueExplosion;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
