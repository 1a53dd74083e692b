using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared game state: saved progress and settings, the coins and items held, and the state of the
/// round being played. Plain class; create it only through getInstance.
/// </summary>
public class GameData {
	public static GameData instance;

	// The number of level scenes, named level1 ...
	public static int totalLevel = 1;
	// Ads stay on until a purchase turns them off.
	public static bool isAds = true;
	// The opponent: 1 tiger, 2 monkey, 3 penguin; it picks the pieces' art.
	public static int mapType = 2;
	public static string lastWindow = string.Empty;
	public static bool isInGame = false;
	public static bool isTutorial = false;
	public static int back2main = 0;

	public int isSoundOn;
	public int isSfxOn;
	public long bestScore;
	public List<int> lvStar = new List<int>();
	public int levelPassed;
	public int cLevel;
	public int tipRemain;
	public long cScore;
	public int controlType;
	public long cCoin;
	public int nAllFit;
	public int nBomb;
	public int nShove;

	//one round
	public bool isWin;
	public bool isFail;
	public int isLock;
	public string cBuyItem = string.Empty;
	public int nStep;
	public int itemUsed;
	public int nKill;
	public int nJew;

	public MainScript main;

	public GameObject maing {
		get {
			return main.gameObject;
		}
	}

	public static GameData getInstance() {
		if (instance == null) {
			instance = new GameData ();
		}
		return instance;
	}

	/// <summary>
	/// Clears the round's state; nothing that is saved changes.
	/// </summary>
	public void resetData() {
		isWin = false;
		isFail = false;
		isLock = 0;
		cBuyItem = string.Empty;
		nStep = 0;
		itemUsed = 0;
		nKill = 0;
		nJew = 0;
	}

	/// <summary>
	/// Ends the saved game: board, hand, ready slots and score go; coins, items, best score,
	/// progress and settings stay.
	/// </summary>
	public void clearGame() {
		PlayerPrefs.SetString("jewMap", string.Empty);
		PlayerPrefs.SetInt("cjew", 0);
		PlayerPrefs.SetInt("cpreview", 0);
		PlayerPrefs.SetInt("ready1", 0);
		PlayerPrefs.SetInt("ready2", 0);
		PlayerPrefs.SetString("score", "0");
		PlayerPrefs.SetInt("continueGame", 0);
		cScore = 0;
	}

	public void addStep() {
		nStep++;
	}

	public void addItemUse() {
		itemUsed++;
	}

	public void addKill(int type, int count) {
		nKill += count;
	}

	public void addJewNo(int value) {
		nJew++;
	}
}
