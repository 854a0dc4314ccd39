// Stand-in for the game's Facebook link, a sign-in service that can't be had here (see README).
using UnityEngine;

public class FacebookManager : MonoBehaviour {

	public static string lokacijaProvere;
	public static string stranica;
	public static string IDstranice;

	/// <summary>
	/// Nobody is signed in, so the page is not found liked; the pending check is cleared.
	/// </summary>
	void CheckLikes(){
		Debug.Log("facebook: nobody is signed in, page " + stranica + " (" + IDstranice + ") not liked");
		PlayerPrefs.DeleteKey("otisaoDaLajkuje");
		PlayerPrefs.Save();
	}
}
