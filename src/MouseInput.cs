/*
 * On each left click, spawns a particle effect under the cursor and sends the light toward a point
 * 10 units above whatever collider the cursor ray hits.
 */
using UnityEngine;

public class MouseInput : MonoBehaviour {

	public ParticleSystem clickParticles;
	public GameObject light;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 point = Input.mousePosition;
			// z is read as distance from the camera, which places the particles 18 units in front
			// of it.
			point.z = 18f;
			point = Camera.main.ScreenToWorldPoint(point);
			ParticleSystem ps = GameObject.Instantiate(clickParticles) as ParticleSystem;
			ps.gameObject.transform.position = point;
		

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit))
			{
				light.GetComponent<LightMovement>().goalLocation = hit.transform.position + new Vector3(0, 10, 0);
			}
		}
	}
}
