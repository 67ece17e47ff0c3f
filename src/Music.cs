using UnityEngine;

public class Music : MonoBehaviour {
	public AudioSource sound;
	private AudioClip gameSound;

	private static bool musicExists = false;

	// Use this for initialization
	void Start () {
		//Findet den Audioplayer
		sound = GameObject.Find("Sound").GetComponent<AudioSource>();
		// Lädt den gewünschten Sound aus den Assets
		gameSound = (AudioClip)Resources.Load("cv3_gamemenu");

		// Only the first instance keeps the audio source across scene loads. Later instances
		// destroy themselves, but the shared source is still restarted.
		if (!musicExists) {
			DontDestroyOnLoad (sound);
			musicExists = true;

		} else {
			Destroy (gameObject);
			sound = GameObject.Find ("Sound").GetComponent<AudioSource> ();
		}
		sound.clip = gameSound;
		sound.Play ();
	}
	
	// Update is called once per frame
	void Update () {

	}

}
