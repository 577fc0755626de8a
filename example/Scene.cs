// The start: builds the scene that the Unity scene held, then plays it from clicks on standard input.
// Each line is "x y seconds": the mouse goes to screen point (x, y) and clicks, then frames run.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	/// <summary>
	/// Build starts from Engine.NewScene, so calling it again, as each test does, replaces the
	/// previous scene rather than adding to it. The Cube and Burst objects are prefabs kept out of
	/// the scene, so their scripts never run; only copies made by Instantiate take part.
	/// </summary>
	public static void Build() {
		Engine.NewScene();
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -40);

		GameObject block = Engine.Prefab("Cube");
		block.AddComponent<Renderer>();
		block.AddComponent<BoxCollider>();
		// Grid receives the prefab's Cube component, and Instantiate copies the prefab's whole
		// object from it.
		new GameObject("Grid").AddComponent<Grid>().blockPrefab = block.AddComponent<Cube>();

		GameObject story = new GameObject("Story");
		story.AddComponent<Text>();
		story.AddComponent<StoryText>();
		story.AddComponent<AudioSource>();
		// Blank placeholder clips, one per milestone.
		story.AddComponent<AudioComponent>().Sounds = Enumerable.Range(1, 7).Select(i => new AudioClip { name = "milestone " + i }).ToArray();

		GameObject light = new GameObject("Point light");
		light.transform.position = new Vector3(0, 5, 10);
		light.AddComponent<Light>();
		GameObject sphere = new GameObject("Sphere");
		sphere.AddComponent<Renderer>();
		light.AddComponent<LightMovement>().sphere = sphere;

		GameObject burst = Engine.Prefab("Burst");
		burst.AddComponent<ParticleSystem>().startLifetime = 1;
		burst.AddComponent<ParticleBehavior>();
		MouseInput input = camera.AddComponent<MouseInput>();
		input.clickParticles = burst.GetComponent<ParticleSystem>();
		input.light = light;
	}

	static void Main() {
		// Invariant culture makes input such as 0.5 parse, and output print, with a dot whatever
		// the system locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// A line needs at least three numbers. Extra numbers are ignored, while fewer numbers
			// or non-numeric text throw.
			float[] click = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
			Engine.Click(click[0], click[1]);
			// Seconds are rounded to whole frames of 1/60 s, so 0.1 runs 6 frames.
			Engine.Run(click[2]);
			Text text = GameObject.Find("Story").GetComponent<Text>();
			GameObject light = GameObject.Find("Point light");
			Vector3 p = light.transform.position;
			int raised = GameObject.Find("Grid").GetComponent<Grid>().cubes.Count(c => c.transform.localScale.y > 1);
			// The Burst prefab is not in Engine.objects, so only bursts copied into the scene are
			// counted.
			int bursts = Engine.objects.Count(o => o.GetComponent<ParticleSystem>() != null);
			Console.WriteLine($"t={Time.time:0.00} text=\"{text.text}\" alpha={text.color.a:0.00} light={light.GetComponent<Light>().intensity:0.00} at ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) raised={raised} bursts={bursts}");
		}
	}
}
