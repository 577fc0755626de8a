using UnityEngine;

public class AudioComponent : MonoBehaviour {

	public AudioClip[] Sounds;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayIndex(int index){
		// Index must be within Sounds; StoryText passes the milestone index, so Sounds needs one
		// clip per milestone.
		GetComponent<AudioSource>().PlayOneShot(Sounds[index]);
	}
}
