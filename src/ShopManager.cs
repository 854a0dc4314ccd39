using UnityEngine;
using System.Collections;

public class ShopManager : MonoBehaviour {

	/// <summary>
	/// The shop is laid out for 16:9; its width follows the screen's aspect.
	/// </summary>
	public static void RescaleShop(){
		GameObject.Find("Shop").transform.localScale = new Vector3(((float)Screen.width / Screen.height) / (16f / 9f), 1, 1);
	}
}
