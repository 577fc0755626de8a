using UnityEngine;

/// <summary>
/// Removes a spawned click burst once its particles have all finished.
/// </summary>
public class ParticleBehavior : MonoBehaviour {

	ParticleSystem ps;
	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!ps.IsAlive())
			Destroy(gameObject);
	}
}
