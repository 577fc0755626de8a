using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a 50 by 25 field of blocks at y = -10, spaced by the prefab's scale.
/// </summary>
public class Grid : MonoBehaviour {

	int xSize = 50;
	int ySize = 25;
	public Cube blockPrefab;
	public Cube chosenCube;
	public List<Cube> cubes;
	// Use this for initialization
	void Start () {
		cubes = new List<Cube>();
		float xextent = xSize / 2f;
		// The z extent is offset by 10, so the field runs from -2.5 to 21.5 block widths in z
		// rather than centred on zero.
		float yextent = (ySize / 2f) - 10;
		for(int x = 0; x < xSize; x++)
		{
			for(int y = 0; y < ySize; y++)
			{
				Cube cube = GameObject.Instantiate(blockPrefab) as Cube;
				Vector3 pos = Vector3.zero;
				// For x = 0 with unit scale this gives -25; x = 49 gives 24.
				pos.x = -xextent * cube.transform.localScale.x + x * cube.transform.localScale.x;
				pos.y = -10;
				pos.z = -yextent * cube.transform.localScale.z + y * cube.transform.localScale.z;
				cube.transform.position = pos;
				cubes.Add(cube);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only sets the flag; blocks begin growing once a chosen block exists.
	/// </summary>
	public void TurnOnColors(){
		foreach(Cube cube in cubes){
			cube.startMoving = true;
		}
	}

	public void TurnOffColors(){
		foreach(Cube cube in cubes){
			cube.Stop();
		}
	}

	void UpdateColorBasedOnDistance(){
		if (chosenCube == null)
			return;
		int count = 0;
		foreach(Cube cube in cubes){
			float dist = Vector3.Distance(cube.transform.position, chosenCube.transform.position);
			float maxDist = 15f;
			if(dist < maxDist){
				count += 1;
				print (dist);
				cube.renderer.material.color = Color.Lerp(Color.white, Color.blue, 1f- dist/maxDist);

			}
			else{
				cube.renderer.material.color = Color.white;
			}

		}
		print (count);
	}
}
