/*
 * Waits 0.6 seconds after OtkaciMajmuna is called, then calls the same-named method on the
 * MonkeyController2D of the object tagged Monkey.
 */
using UnityEngine;
using System.Collections;

public class LianaAnimationEvent : MonoBehaviour {
	
	MonkeyController2D player;
	public Transform lijanaTarget;
	
	void Awake(){
		player = GameObject.FindGameObjectWithTag("Monkey").GetComponent<MonkeyController2D>();
	}
	
	public void OtkaciMajmuna(){
		StartCoroutine(SacekajIOtkaciMajmuna());
	}
	
	IEnumerator SacekajIOtkaciMajmuna(){
		yield return new WaitForSeconds(0.6f);
		player.OtkaciMajmuna();
	}
}
