using UnityEngine;
using System.Collections;

public class MonkeyController2D : MonoBehaviour {

	/// <summary>
	/// Lets go of the liana the monkey hangs under.
	/// </summary>
	public void OtkaciMajmuna(){
		transform.parent = null;
	}
}
