/*
 * Counts left clicks and, at set counts, plays a sound, shows the next story line in a UI Text,
 * and triggers the next stage on the light or grid, found by name. Each milestone fades the text
 * in, holds it 2 s, then fades it out, and clicks are not counted during that time.
 */
using UnityEngine;
using System.Collections;

public class StoryText : MonoBehaviour {

	string[] entries = {string.Empty, "I've been asleep for two years.", "It was my choice.", "Adrift on a sea of indifference.", "The water's wake is inconsequential.", "The wind doesn't attempt to stir.", "So I'm left.","Sleeping among the vast, solemn, indifferent."};
	int clickNumber = 0;
	/// <summary>
	/// The milestone index also picks the sound and the stage below, so AudioComponent.Sounds needs
	/// at least seven clips.
	/// </summary>
	int[] clickMilestones = {1, 27, 40, 50, 60,70,80};
	int currentEntry = 0;
	int currentMilestone = 0;
	bool inTransition;

	// Use this for initialization
	void Start () {
		GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, 0);

	}
	
	// Update is called once per frame
	void Update () {
		ClickUpdate();
	}

	void ClickUpdate(){
		if(Input.GetMouseButtonDown(0) && !inTransition){
			clickNumber += 1;
			print (clickNumber);
			if(currentMilestone < clickMilestones.Length && clickNumber == clickMilestones[currentMilestone])
			{
				GetComponent<AudioComponent>().PlayIndex(currentMilestone);

				// Stages: 1 lets the light brighten, 2 starts it moving, 3 raises the cubes, 5
				// lowers them and 6 stops the light; 0 and 4 only play sound and show text.
				if(currentMilestone == 1)
				{
					GameObject.Find("Point light").GetComponent<LightMovement>().canLightUp = true;
				}
				if(currentMilestone == 2)
				{
					GameObject.Find("Point light").GetComponent<LightMovement>().startMoving = true;
				}
				if(currentMilestone == 3)
				{
					GameObject.Find("Grid").GetComponent<Grid>().TurnOnColors();
				}
				if(currentMilestone == 5)
				{
					print ("turn off cubes");
					GameObject.Find("Grid").GetComponent<Grid>().TurnOffColors();
				}
				if(currentMilestone == 6)
				{
					print ("turn off lights");
					GameObject.Find("Point light").GetComponent<LightMovement>().Stop();
				}
				
				
				
				// Incremented before SetText, so milestone 0 shows entries[1] and milestone 6
				// shows the last entry.
				currentEntry += 1;
				currentMilestone += 1;
				SetText(currentEntry);
				StartCoroutine(FadeInRoutine());
			}
		}
	}



	IEnumerator FadeOutRoutine(){
		print ("Fade out called");
		inTransition = true;
		while (GetComponent<UnityEngine.UI.Text>().color.a > 0) {
			float alpha = GetComponent<UnityEngine.UI.Text>().color.a;
			alpha -= 0.01f;
			GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, alpha);
			yield return new WaitForSeconds(1f / 60f);
		}
		inTransition = false;
	}

	IEnumerator FadeInRoutine(){
		print ("Fade in called");

		inTransition = true;
		// At 0.01 per step every 1/60 s, each fade takes about 100 steps, roughly 1.7 s.
		while (GetComponent<UnityEngine.UI.Text>().color.a < 1) {
			float alpha = GetComponent<UnityEngine.UI.Text>().color.a;
			alpha += 0.01f;
			GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, alpha);
			yield return new WaitForSeconds(1f / 60f);
		}
		yield return new WaitForSeconds (2f);
		StartCoroutine(FadeOutRoutine());
	}

	void SetText(int entry){
		print ("Setting text");
		GetComponent<UnityEngine.UI.Text>().text = entries[entry];
	}
}
