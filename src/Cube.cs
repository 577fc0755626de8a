/*
 * Makes a floor tile rise and turn blue by its distance from the Grid's shared chosenCube, and
 * sink back when out of range. A click on any tile sets chosenCube. One progress value t drives
 * height, position and colour together. Stop clears startMoving and lowers t over time in a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class Cube : MonoBehaviour {


	int click = 0;
	bool mouseOver = false;
	public bool startMoving = false;
	float goalt = 0;
	float t = 0;
	Vector3 startScale;
	Vector3 endScale;
	Vector3 startPos;
	Color startColor;
	Grid grid;
	// Use this for initialization
	void Start () {
		float colorf = Random.Range (0.9f, 1f);
		startColor = new Color(colorf, colorf, colorf);
		renderer.material.color = startColor;
		startPos = transform.position;
		startScale = transform.localScale;
		// Full growth adds 8 units of height at t = 1.
		endScale = startScale + new Vector3(0f,8f, 0f);
		grid = GameObject.Find("Grid").GetComponent<Grid>();
	}
	
	// Update is called once per frame
	void Update () {
		if(mouseOver && Input.GetMouseButtonDown(0)){
			grid.chosenCube = this;
		}

		if (!startMoving)
			return;
		if (grid.chosenCube == null)
			return;
		float dist = Vector3.Distance (transform.position, grid.chosenCube.transform.position);
		float maxDist = 15f;
		if(dist < maxDist){
			// Closer cubes aim higher: dist 6 gives goalt 1 − 6/15 = 0.6, and dist 0 gives 1.
			goalt = 1f-(dist/maxDist);
			ScaleColorUpdate();
		}
		else if(t > 0)
		{
			ScaleDown();
		}
		
		
		
	}
	
	void OnMouseOver(){
		mouseOver = true;
	}
	void OnMouseExit(){
		mouseOver = false;
	}
	
	void ScaleColorUpdate(){
		// Steps t by 0.025 per frame toward goalt and stops once within one step, so t settles
		// instead of stepping back and forth past the target.
		if(Mathf.Abs(goalt - t) > 0.025f)
		{

			if(t < goalt)
				t += 0.025f;
			else
				t -= 0.025f;
			Vector3 newScale = Vector3.Lerp(startScale, endScale, t);
			// Scaling grows around the centre, so lifting by half the growth keeps the base in
			// place: at t = 1 the cube is 8 taller and 4 higher.
			transform.position = startPos + (newScale-startScale)/2;
			transform.localScale = newScale;
			renderer.material.color = Color.Lerp(startColor, Color.blue, t);
		}
	}
	
	void ClickColorUpdate(){
		Color col = renderer.material.color;
		if(col.r < 1f)
		{
			float newCol = col.r;
			newCol += 0.025f;
			renderer.material.color = new Color(newCol, newCol, newCol, 1f);
		}
	}
	
	void ScaleUp ()
	{
		if(t < 1)
		{
			t += 0.075f;
		
			Vector3 newScale = Vector3.Lerp(startScale, endScale, t);
			transform.position = startPos + (newScale-startScale)/2;
			transform.localScale = newScale;
			renderer.material.color = Color.Lerp(Color.white, Color.blue, t);
		}
	}
	void ScaleDown ()
	{
		if(t > 0)
		{
			// Sinks at 0.01 per frame, slower than the 0.025 rise.
			t -= 0.01f;
			
			Vector3 newScale = Vector3.Lerp(startScale, endScale, t);
			transform.position = startPos + (newScale-startScale)/2;
			transform.localScale = newScale;
			renderer.material.color = Color.Lerp(startColor, Color.blue, t);
		}
	}

	public void Stop()
	{
		StartCoroutine(StopRoutine());
		
	}

	IEnumerator StopRoutine(){
		// Clearing startMoving first makes Update return early, so it cannot raise t while this
		// loop lowers it by 0.01 every 1/60 s.
		startMoving = false;
		while(t > 0)
		{
			t -= 0.01f;
			
			Vector3 newScale = Vector3.Lerp(startScale, endScale, t);
			transform.position = startPos + (newScale-startScale)/2;
			transform.localScale = newScale;
			renderer.material.color = Color.Lerp(startColor, Color.blue, t);
			
			yield return new WaitForSeconds(1f / 60f);
		}
	}
}
