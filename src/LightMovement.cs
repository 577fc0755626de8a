/*
 * Makes a point light brighten with clicks and dim each frame, with a sphere's colour following
 * its brightness, and steers it toward goalLocation once started. StoryText enables brightening,
 * then movement, then calls Stop, and MouseInput sets the goal.
 */
using UnityEngine;
using System.Collections;

public class LightMovement : MonoBehaviour {

	public bool startMoving = false;
	public Vector3 goalLocation;
	public GameObject sphere;
	bool inTransition = false;
	bool stop = false;

	Vector3 currentVelocity = Vector3.zero;
	float speed = 0.01f;
	float steeringAmount = 0.05f;
	float maxIntensity = 1.5f;
	float decayRate = 0.002f;
	public bool canLightUp = false;


	// Use this for initialization
	void Start () {
		sphere.renderer.material.color = Color.black;
		GetComponent<Light> ().intensity = 0f;
		currentVelocity = new Vector3 (1, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (canLightUp) {
			IntensityUpdate ();
		}

		if (startMoving) {
			MovementUpdate ();
		} 
		else if (stop) {
			// After Stop, speed shrinks 5% per frame, so the light coasts to a halt: 0.2 drops
			// below 0.1 in 14 frames.
			speed *= 0.95f;
				MovementUpdate ();
		}
	}

	void IntensityUpdate () {
		float intensity = GetComponent<Light> ().intensity;
		if (Input.GetMouseButtonDown (0)) {
			// Each click adds 0.1 while under 1.5 and restarts the 0.2 s transition, which pauses
			// decay while the sphere fades to the new colour.
			if (intensity < maxIntensity && !stop) 
			{
				intensity += 0.1f;
				GetComponent<Light>().intensity = intensity;
				StopCoroutine("BrightenRoutine");
				StartCoroutine("BrightenRoutine");
			}
		}
		if (intensity > 0 && !inTransition) 
		{
			intensity -= decayRate;
			GetComponent<Light>().intensity = intensity;
				sphere.renderer.material.color = Color.Lerp(Color.black, Color.white, intensity/maxIntensity);
		}
	}
	
	void MovementUpdate () {
		if (startMoving && !stop) {
			// Grows 10% per frame from 0.01 until it reaches 0.2, about 32 frames.
			if(speed < .2f)
			speed *= 1.1f;
		}
		// Adds a small pull toward the goal to the unit heading, so the direction turns gradually
		// instead of snapping.
		Vector3 desired = goalLocation - (transform.position + currentVelocity);
		currentVelocity.Normalize ();
		currentVelocity = currentVelocity + (desired.normalized * steeringAmount);
		currentVelocity.Normalize ();
		currentVelocity *= speed;
		transform.position = transform.position + currentVelocity;
	}

	IEnumerator BrightenRoutine(){
		inTransition = true;
		iTween.ColorTo (sphere, Color.Lerp (Color.black, Color.white, GetComponent<Light> ().intensity / maxIntensity), 0.2f);
		yield return new WaitForSeconds (0.2f);
		inTransition = false;
		print ("out of transition");
	}

	public void Stop()
	{
		decayRate = 0.005f;
		stop = true;
		startMoving = false;
	}
}
