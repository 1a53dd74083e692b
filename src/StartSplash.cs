using UnityEngine;
using Polymer;

/// <summary>
/// The program's start, on "music": keeps it through scene loads, opens the main menu and hands
/// each finished reward video to the level screen.
/// </summary>
public class StartSplash : MonoBehaviour {
	// Set by MainScript: true for the coin button's video, false for the game over bonus.
	public bool isGoldPlusButton = false;

	void Start () {
		DontDestroyOnLoad(gameObject);
		PolyBaseApi.onRewardFinished = rewardFinished;
		Application.LoadLevel("MainMenu");
	}

	void rewardFinished(string placement) {
		if (isGoldPlusButton) {
			GameData.getInstance().main.GoldPlus();
		} else {
			GameData.getInstance().main.ReceiveAward();
		}
	}
}
