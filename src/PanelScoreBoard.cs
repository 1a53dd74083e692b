using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over panel: the game's score and the best score, on its first two Text children.
/// </summary>
public class PanelScoreBoard : MonoBehaviour {

	/// <summary>
	/// A better score becomes the best: it is saved under "bestScore" and reported. GameManager.init
	/// already counts a saved game's score as the best, so an equal score is saved too.
	/// </summary>
	public void refreshView() {
		long score = GameData.getInstance().cScore;
		if (score >= GameData.getInstance().bestScore) {
			GameData.getInstance().bestScore = score;
			PlayerPrefs.SetString("bestScore", score.ToString());
			GameManager.getInstance().submitGameCenter();
		}
		Text[] labels = GetComponentsInChildren<Text>();
		labels[0].text = "Score: " + score;
		labels[1].text = "Best: " + GameData.getInstance().bestScore;
	}
}
