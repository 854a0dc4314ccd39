using UnityEngine;
using System.Collections;

/// <summary>
/// Each sound is a child of the "PlaySounds" object, named after the sound.
/// </summary>
public class PlaySounds : MonoBehaviour {

	public static bool soundOn = true;

	public static void Play_Button_GoBack(){
		GameObject.Find("PlaySounds/Button_GoBack").audio.Play();
	}

	public static void Play_Button_OpenWorld(){
		GameObject.Find("PlaySounds/Button_OpenWorld").audio.Play();
	}

	public static void Play_Button_LockedLevel_Click(){
		GameObject.Find("PlaySounds/Button_LockedLevel_Click").audio.Play();
	}
}
