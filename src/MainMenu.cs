/*
 * Main menu screen. Start records lastWindow, runs GameManager.init to load saved data, syncs the
 * toggles and starts background music. OnClick dispatches on the clicked object's name; some
 * buttons set locker, after which OnClick ignores every later click on this instance. The music
 * and sfx toggles write GameData flags and PlayerPrefs, where 1 means off and 0 means on. Scenes
 * load directly, after a coroutine delay, or after fadeIn darkens the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins;

public class MainMenu : MonoBehaviour {

	public GameObject panelHint;
	public Toggle musicToggle;
	public Toggle soundToggle;

	private GameObject gameContainer;

	bool locker=false;
	public static bool showOnStart=false;
	AsyncOperation async;
	bool isHitContinue=false;

	public GameObject mask;

	// Use this for initialization
	void Start () {
		GameData.lastWindow = "mainMenu";
		// init must run before initView, whose toggles read the sound flags it loads.
		GameManager.getInstance().init();
		initView ();
	}

	void initView() {
		GameManager.getInstance().setBannerVisible(false);
		GameManager.getInstance().initLocalize ();
		var lang ="en";
		if (GameData.getInstance().levelPassed == 0) {
		}

		// A flag of 1 means muted, so each toggle is on when its sound is off.
		musicToggle.isOn = GameData.getInstance ().isSoundOn==1 ? true:false;
		soundToggle.isOn = GameData.getInstance ().isSfxOn==1?true:false;

		GameManager.getInstance().playMusic("bgmusic", false);

	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}


	#region 开始菜单按键消息响应
	public void OnClick(GameObject g) {
		// locker is never reset here, so after a load, new game or continue click every later
		// click, toggles included, is ignored.
		if (locker)
			return ;
		switch (g.name) {

		case "btnSetting":
			GameManager.getInstance().playSfx("click");
			Application.LoadLevel("Setting");
			break;
		// START game button
		case "LoadGameButton":
			locker=true;
			GameManager.getInstance().playSfx("click");
			break;
			// START game button
		case "NewGameButton":
			locker=true; 
			GameManager.getInstance().playSfx("click");
			break;
		case "btnContinue":
			GameManager.getInstance().playSfx("click");
			locker=true;
			isHitContinue=true;
			break;
		case "btnReview":
			print("rateme");
			GameManager.getInstance().playSfx("click");
			// iOS opens the store review page for Const.appid; other non-WP8 platforms open the
			// Play store page for Const.AndroidBuddleId.
			if (Application.platform == RuntimePlatform.WP8Player) {
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=" + Const.appid + "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
			} else {
				Application.OpenURL("http://play.google.com/store/apps/details?id=" + Const.AndroidBuddleId);
			}
			break; 
		case "btnMore":
			GameManager.getInstance().playSfx("click");
			if (Application.platform == RuntimePlatform.WP8Player) {
			} else {
				Application.OpenURL("http://itunes.apple.com/WebObjects/MZSearch.woa/wa/search?submit=seeAllLockups&media=software&entity=software&term=xxx");
			}
			break;
		case "buttonFull":
			GameManager.getInstance().playSfx("click");
			GameManager.getInstance().buyFullVersion();
			break;

		case "btnGC":
			GameManager.getInstance().playSfx("click");
			GameManager.getInstance().ShowLeaderboard();
			break;
		case "btnGameTip":
			GameManager.getInstance().playSfx("click");
			Application.LoadLevel("GameTip");
			break;
		case "btnShop":
			// The shop scene loads after a one-second coroutine delay, with no click sound.
			StartCoroutine("delay","shop");
			break;
			


		case "btnQuitYes":
			//退出
			Application.Quit ();
			break;
		case "btnQuitNo":
			break;
				
		}
		// Runs after the switch for every click; toggle is only used in the two toggle branches.
		Toggle toggle = g.GetComponent<Toggle> ();
		if (g.name == "ToggleMusic") {
			GameManager.getInstance().playSfx("click");
			if (toggle.isOn) {
				// stopMusic with no name stops the first AudioSource under music; isforce makes
				// playMusic restart even the same track.
				GameManager.getInstance().stopMusic();
				GameData.getInstance().isSoundOn = 1;
				g.transform.Find("Background").gameObject.SetActive(false);
			}else {
				GameData.getInstance().isSoundOn = 0;
				GameManager.getInstance().playMusic("bgmusic",true);
				g.transform.Find("Background").gameObject.SetActive(true);
			}
			PlayerPrefs.SetInt("sound",GameData.getInstance().isSoundOn);
		}else if (g.name == "ToggleSfx"){
			if (toggle.isOn) {
				GameData.getInstance().isSfxOn = 1;
				g.transform.Find("Background").gameObject.SetActive(false);
			}else {
				GameData.getInstance().isSfxOn = 0;
				// The click plays after isSfxOn becomes 0 so it is heard; muting plays none.
				GameManager.getInstance().playSfx("click");
				g.transform.Find("Background").gameObject.SetActive(true);
			}
			PlayerPrefs.SetInt("sfx",GameData.getInstance().isSfxOn);
		}
	}

	/// <summary>
	/// Any type but "shop" waits zero seconds and loads nothing.
	/// </summary>
	IEnumerator delay(string type) {
		float delaytime=0;
		switch (type) {
		case "shop":
			//延时
			delaytime=1f;
			break;
		}
		yield return new WaitForSeconds(delaytime);
		switch (type) {
		case "shop":
			Application.LoadLevel("store");
			break;
		}
	}


	IEnumerator loadScene() {
		async = Application.LoadLevelAsync("LevelMenu");
		yield return async;
	}
	#endregion

	public void loadLevelMenu() {
			fadeIn ("level1");
		
		// fadeIn only starts the tween, so the click plays at once.
		PlayClickSound ();
	}

	public void fadeIn(string levelname) {
		mask.SetActive (true);
		// Alpha is reset to 0 so each fade starts transparent and reaches black over one second
		// before loading.
		mask.GetComponent<Image>().color = new Color(0, 0, 0, 0);
		mask.GetComponent<Image> ().DOColor (new Color (0, 0, 0, 1), 1f).OnComplete (() => {
			loadnewlevel (levelname);
		});
	}

	void loadnewlevel(string levelname) {		
		Application.LoadLevel (levelname);
	}

	public void StartGameButton() {
		//已有存档，显示提示窗口
		if (PlayerPrefs.GetInt("continueGame",0) == 0) {
			loadLevelMenu();
		}else{
			panelHint.SetActive (true);
			PlayClickSound ();		
		}
	}

	public void PlayClickSound() {
		GameManager.getInstance ().playSfx ("click");
	}

	public void	NewGameButton() {
		// Saved game state is cleared before the level scene is loaded.
		GameData.getInstance ().clearGame ();
					loadLevelMenu();
	}
}
