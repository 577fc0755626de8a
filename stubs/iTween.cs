// A small replacement for the iTween plug-in: only ColorTo, which LightMovement calls.
using UnityEngine;

public class iTween : MonoBehaviour {

	Color from, to;
	float time, elapsed;

	// Moves the target's renderer colour from what it is to color over time seconds, a step each frame.
	public static void ColorTo(GameObject target, Color color, float time) {
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.renderer.material.color;
		tween.to = color;
		tween.time = time;
		tween.elapsed = 0;
	}

	void Update () {
		if (elapsed < time) {
			elapsed += Time.step;
			renderer.material.color = Color.Lerp(from, to, elapsed / time);
		}
	}
}
