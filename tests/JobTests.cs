/*
 * Tests that build the example scene, drive it with Engine clicks and frame runs, and check the
 * story text, its clips, the grid's blocks, the light and the click bursts. Every test first calls
 * Scene.Build, which clears the static engine through Engine.NewScene, so no scene state passes
 * between tests. The helpers find objects by the names Build gives them. Clicks waits out any
 * story line a click starts, so later clicks land at known counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is: one test at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {

	// Screen heights: one on the field of blocks, one on the empty sky above it.
	const float Field = 190, Sky = 550;
	/// <summary>
	/// One frame of game time, so Run(Frame) rounds to exactly one frame.
	/// </summary>
	const float Frame = 1 / 60f;

	static Text Text { get { return GameObject.Find("Story").GetComponent<Text>(); } }
	static Grid Grid { get { return GameObject.Find("Grid").GetComponent<Grid>(); } }
	static GameObject Light { get { return GameObject.Find("Point light"); } }
	static float Intensity { get { return Light.GetComponent<Light>().intensity; } }
	/// <summary>
	/// At rest means unit height at y = -10, the height the grid test checks.
	/// </summary>
	static bool AtRest(Cube cube) { return cube.transform.localScale.y == 1 && cube.transform.position.y == -10; }

	static void Click(float x, float y, float seconds) {
		Engine.Click(x, y);
		Engine.Run(seconds);
	}

	// Makes n counted clicks: a click that starts a story line waits until it has faded out.
	static void Clicks(int n, float y = Field) {
		for (int i = 0; i < n; i++) {
			Click(400, y, 0.1f);
			// A visible story line means this click was counted. Six more seconds outlast its
			// fade, which the story test shows is over within 5.5 s of the click.
			if (Text.color.a > 0)
				Engine.Run(6);
		}
	}

	[Fact]
	public void StoryShowsItsNextLineAtEachMilestone() {
		Scene.Build();
		List<string> lines = new List<string>();
		int counted = 0;
		foreach (int milestone in new[] { 1, 27, 40, 50, 60, 70, 80 }) {
			// This brings the count to milestone − 1, so the click below is the milestone itself.
			// For 27 after 1, that is 25 clicks, then the 27th.
			Clicks(milestone - 1 - counted);
			Assert.Equal(lines.LastOrDefault(), Text.text);
			Click(400, Field, 1);
			// One second after the click the line is about half faded in. It is fully shown by 2.5
			// s and gone by 5.5 s.
			Assert.InRange(Text.color.a, 0.5f, 0.7f);
			Engine.Run(1.5f);
			Assert.True(Text.color.a >= 1);
			Engine.Run(3);
			Assert.True(Text.color.a <= 0);
			lines.Add(Text.text);
			counted = milestone;
		}
		Assert.Equal("I've been asleep for two years.", lines[0]);
		Assert.Equal("Sleeping among the vast, solemn, indifferent.", lines[6]);
		Assert.Equal(7, lines.Distinct().Count());
	}

	[Fact]
	public void ClicksDuringAFadeOrAfterTheLastLineChangeNothing() {
		Scene.Build();
		// Only the first of these 30 quick clicks counts, because the rest land during its fade.
		// That is why 26 further clicks are needed to reach the 27th line.
		for (int i = 0; i < 30; i++)
			Click(400, Field, 0.1f);
		Engine.Run(3);
		Clicks(25);
		Assert.Equal("I've been asleep for two years.", Text.text);
		Clicks(1);
		Assert.Equal("It was my choice.", Text.text);
		// 1 + 26 + 53 makes 80 counted clicks, the last milestone. The 30 after it leave the last
		// line faded out.
		Clicks(53);
		Clicks(30);
		Assert.Equal("Sleeping among the vast, solemn, indifferent.", Text.text);
		Assert.True(Text.color.a <= 0);
	}

	[Fact]
	public void EachMilestonePlaysItsOwnClip() {
		Scene.Build();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Clicks(80);
		Console.SetOut(console);
		Assert.Equal(Enumerable.Range(1, 7).Select(i => "play milestone " + i), output.ToString().Split('\n').Where(line => line.StartsWith("play")));
	}

	[Fact]
	public void GridLaysOutNearWhiteBlocksSpacedByThePrefabScale() {
		Scene.Build();
		Grid.blockPrefab.transform.localScale = new Vector3(2, 1, 3);
		Engine.Run(Frame);
		Assert.Equal(50 * 25, Grid.cubes.Count);
		Vector3 first = Grid.cubes[0].transform.position, next = Grid.cubes[1].transform.position;
		Vector3 nextRow = Grid.cubes[25].transform.position, last = Grid.cubes[50 * 25 - 1].transform.position;
		// Consecutive blocks step 3 along z and every 25th steps 2 along x, the prefab's z and x
		// scale. So the last block sits at x = -50 + 49 × 2 = 48 and z = -7.5 + 24 × 3 = 64.5.
		Assert.Equal((-50f, -7.5f), (first.x, first.z));
		Assert.Equal((-50f, -4.5f), (next.x, next.z));
		Assert.Equal((-48f, -7.5f), (nextRow.x, nextRow.z));
		Assert.Equal((48f, 64.5f), (last.x, last.z));
		foreach (Cube cube in Grid.cubes) {
			Color color = cube.renderer.material.color;
			Assert.Equal(-10, cube.transform.position.y);
			Assert.True(color.r == color.g && color.g == color.b && color.r >= 0.9f && color.r <= 1);
		}
	}

	[Fact]
	public void BlocksNearTheChosenOneRiseAndTurnBlueOnceColorsAreOn() {
		Scene.Build();
		Clicks(50, Sky);
		Engine.Run(2);
		Assert.True(Grid.cubes.All(AtRest));
		Click(400, Field, 3);
		int chosen = Grid.cubes.IndexOf(Grid.chosenCube);
		// Blocks 2, 8 and 20 columns away from the chosen one.
		Cube near = Grid.cubes[chosen + 2 * 25], middle = Grid.cubes[chosen + 8 * 25], far = Grid.cubes[chosen + 20 * 25];
		Assert.True(near.transform.localScale.y > middle.transform.localScale.y && middle.transform.localScale.y > 1);
		Assert.True(near.renderer.material.color.r < middle.renderer.material.color.r && middle.renderer.material.color.r < 0.9f);
		// The middle block's bottom stays at -10.5, the bottom of a unit block resting at -10, so
		// it grows upward from its base.
		Assert.Equal(-10.5f, middle.transform.position.y - middle.transform.localScale.y / 2, 3);
		Assert.True(AtRest(far));
		Click(200, Field, Frame);
		Assert.NotEqual(chosen, Grid.cubes.IndexOf(Grid.chosenCube));
	}

	[Fact]
	public void EveryBlockSinksBackOnceColorsAreOff() {
		Scene.Build();
		Clicks(69);
		Click(400, Field, 0.5f);
		Assert.Contains(Grid.cubes, cube => !AtRest(cube));
		Engine.Run(1.5f);
		Assert.True(Grid.cubes.All(AtRest));
		Click(200, Field, 2);
		Assert.True(Grid.cubes.All(AtRest));
	}

	[Fact]
	public void ClicksBrightenTheLightFromThe27thUntilStop() {
		Scene.Build();
		Clicks(26);
		Assert.Equal(0, Intensity);
		Click(400, Field, 0.1f);
		Assert.Equal(0.1f, Intensity);
		Color sphere = GameObject.Find("Sphere").renderer.material.color;
		Assert.True(sphere.r > 0 && sphere.r < 0.1f / 1.5f);
		Engine.Run(0.5f);
		Assert.InRange(Intensity, 0.1f - 0.002f * 25, 0.1f - 0.002f * 21);
		Assert.Equal(Intensity / 1.5f, GameObject.Find("Sphere").renderer.material.color.r, 5);
		for (int i = 0; i < 20; i++)
			Click(400, Field, 0.05f);
		Assert.InRange(Intensity, 1.4f, 1.6f);
		Engine.Run(5);
		// The twenty quick clicks fell during the 27th line's fade. So these 53 bring the count to
		// 80, and the next click must not brighten the light.
		Clicks(53);
		float before = Intensity;
		Click(400, Field, Frame);
		Assert.True(Intensity <= before);
	}

	[Fact]
	public void LightSteersToAboveTheClickedBlockFromThe40thClickAndHaltsAtThe80th() {
		Scene.Build();
		Vector3 start = Light.transform.position;
		Clicks(39);
		Assert.Equal(start, Light.transform.position);
		Click(400, Field, Frame);
		LightMovement movement = Light.GetComponent<LightMovement>();
		Vector3 goal = Grid.chosenCube.transform.position + new Vector3(0, 10, 0);
		Assert.Equal(goal, movement.goalLocation);
		Click(400, Sky, Frame);
		Assert.Equal(goal, movement.goalLocation);
		float closest = float.MaxValue;
		// 360 frames are six seconds of game time, in which the light must pass within 4 units of
		// the goal.
		for (int i = 0; i < 360; i++) {
			Engine.Run(Frame);
			closest = Math.Min(closest, Vector3.Distance(Light.transform.position, goal));
		}
		Assert.True(closest < 4);
		Clicks(40);
		Vector3 halted = Light.transform.position;
		Engine.Run(1);
		Assert.True(Vector3.Distance(halted, Light.transform.position) < 0.01f);
	}

	[Fact]
	public void AClickPutsABurstUnderTheMouseThatGoesAfterItsLifetime() {
		Scene.Build();
		Click(100, 500, Frame);
		List<GameObject> bursts = Engine.objects.FindAll(o => o.GetComponent<ParticleSystem>() != null);
		Vector3 at = Assert.Single(bursts).transform.position;
		// This matches ScreenToWorldPoint 18 units in front of the camera at z = -40: h = 18 ×
		// 0.57735 ≈ 10.392, x = (100/800 × 2 − 1) × h × 4/3 ≈ -10.392, y = (500/600 × 2 − 1) × h ≈
		// 6.928, and z = -22.
		Assert.Equal((-10.392f, 6.928f, -22f), (MathF.Round(at.x, 3), MathF.Round(at.y, 3), at.z));
		// Build gives the burst a one-second lifetime, so it is still in the scene at 0.9 s and
		// gone by 1 s.
		Engine.Run(0.9f);
		Assert.Contains(bursts[0], Engine.objects);
		Engine.Run(0.1f);
		Assert.DoesNotContain(bursts[0], Engine.objects);
	}
}
