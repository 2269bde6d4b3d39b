/*
 * Mirrors the profile's Gold in a text, refreshing on enable, on Start and whenever
 * goldRefreshEvent fires while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDisplay : MonoBehaviour {

	public Text coinText;

	void Start () {

		Refresh();
	}

	public void Refresh(){

		if (coinText != null)
			coinText.text=GameData.Instance.profileData.Gold.ToString ();
	}

	void OnEnable(){
		Refresh ();
		GameData.Instance.profileData.goldRefreshEvent+= Refresh;
	}

	void OnDisable(){
		if (GameData.Instance!=null)
			GameData.Instance.profileData.goldRefreshEvent-= Refresh;
	}
}
