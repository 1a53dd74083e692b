/*
 * Opponent selection screen. Each enable resets GameData, looks its labels up by object name and
 * slides three frames sideways with DOTween so the frame for the chosen opponent sits at x 0. The
 * arrow handlers move cIndex within 1 to 3 and call switchPage, which ignores requests while a
 * slide runs. continueLevel fades PanelFade in, sets the level and the saved mapType, and loads
 * the level scene through fadeIn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins;

public class LevelMenu : MonoBehaviour {
	GameObject listItemg;

	Text lb_title;
	Text lbPage;
	Text lbTotalScore;
	Text lbTotalCoin;
	public GameObject levelframe0;
	public GameObject levelframe1;
	public GameObject levelframe2;
	/// <summary>
	/// Kept within 1 to 3 by the arrow buttons; mapType is 4 - cIndex.
	/// </summary>
	int cIndex;
	public GameObject btnLeft;
	public GameObject btnRight;
	Text lbCharactorName;
	Text lbCharactorDetail;
	Text btnContinue;
	Text btnStart;
	Text btnBack;

	/// <summary>
	/// True from the start of a slide until the last frame's tween completes.
	/// </summary>
	bool switching=false;
	public GameObject  mask;
	string lang = string.Empty;
	public GameObject PanelFade;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Runs every time the object is enabled, resetting GameData before the labels are looked up
	/// again.
	/// </summary>
	void OnEnable(){
		GameData.getInstance ().resetData ();
		GameManager.getInstance().showBanner();
		for (int i=0;i<3;i++) {
		}
		initView ();
	}

	// Update is called once per frame
	void Update () {
	}

	void initView() {
		GameManager.getInstance()	.setBannerVisible (true);
		GameManager.getInstance ().initLocalize ();
		// lang is fixed to "en", so the Chinese texts are never chosen.
		lang = "en";
		lb_title=GameObject.Find("lb_title").GetComponent<Text>();
		lbTotalScore=GameObject.Find("lbTotalScore").GetComponent<Text>();
		lbTotalCoin=GameObject.Find("lbTotalCoin").GetComponent<Text>();
		btnStart=GameObject.Find("btnStart").GetComponentInChildren<Text>();
		btnBack=GameObject.Find("btnBack").GetComponentInChildren<Text>();
		lbCharactorName = GameObject.Find("lbCharactorName").GetComponent<Text>();
		lbCharactorDetail = GameObject.Find("lbCharactorDetail").GetComponent<Text>();

		initIndex ();
		setCharactorText ();
		if (lang == "TIP_CN") {
			lb_title.text="请选择一个对手";
			btnStart.text="开始游戏";
			btnBack.text="返回首页";
		} else {
			lb_title.text="Choose An Opponent";
			btnStart.text="START";
			btnBack.text="RETURN";
		}

		lbTotalScore.text="Best Score:"+GameData.getInstance().bestScore;
		lbTotalCoin.text=PlayerPrefs.GetString("coin","0");
		
		GameManager.getInstance().playMusic("bgmusic", false);

	}

	#region change height and offx
	public void OnSelectedIndexChanged(object sender,int value) {}
	#endregion change height and offx

	void initIndex() {
		//初始化level 中间的图片
		GameData.mapType =PlayerPrefs.GetInt("mapType",2);

		// Default mapType 2 gives cIndex 2; mapType 1 gives cIndex 3.
		cIndex = 4 - GameData.mapType;
		switchPage ();
	}

	public void OnLeftPage() {
		if (switching) {
			return;
		}
		// cIndex rises to at most 3; switchPage still runs at the limit and slides to the same
		// place.
		if (cIndex <=2) {
			cIndex++;
		}
		switchPage ();
	}

	public void OnRightPage() {
		if (switching) {
			return;
		}
		if (cIndex > 1) {
			cIndex--;

		}

		switchPage ();
	}

	/// <summary>
	/// Frame k goes to x = (cIndex-3)*330 + 330*k, so the frame at x 0 is number 3 - cIndex: cIndex
	/// 3 centres levelframe0 and cIndex 1 centres levelframe2.
	/// </summary>
	void switchPage() {
		if (switching == false) {
			setCharactorText ();
			levelframe0.transform.DOLocalMoveX ((cIndex-3) * 330, 0.3f);
			levelframe1.transform.DOLocalMoveX ((cIndex-3) * 330+330, 0.3f);
			levelframe2.transform.DOLocalMoveX ((cIndex-3) * 330 + 660, 0.3f).OnComplete (() => {
				switching=false;
			});
			btnLeft.SetActive ((cIndex < 3));
			btnRight.SetActive ((cIndex > 1));
			switching = true;
		}
	}

	void setCharactorText() {
		switch (cIndex) {
		case 3:
			if (lang=="TIP_CN") {
				lbCharactorName.text="黄漠虎";
				lbCharactorDetail.text="沙暴！嗷嗷！不吃素,嗷嗷！\n";
			}else if (lang =="en") {
				lbCharactorName.text="Sand Tiger";
				lbCharactorDetail.text="Sandstorm! Ow! \n No vegetarian, Ow!\n";
			}
			break;
		case 2:
			if (lang=="TIP_CN") {
				lbCharactorName.text="无尾猴";
				lbCharactorDetail.text="什么？农庄里木有香蕉。不开森！不开森！\n";
			}else if (lang =="en") {
				lbCharactorName.text="Tailless Monkey";
				lbCharactorDetail.text="What?No banana in farm?\nUnhappy! Unhappy!\n";
			}
			break;
		case 1:
			if (lang=="TIP_CN") {
				lbCharactorName.text="雪企鹅";
				lbCharactorDetail.text="南极的企鹅可是被人类抓光的。\n所以现在我来这里你们没意见吧。";
			}else if (lang =="en") {
				lbCharactorName.text="Snow Penguin";
				lbCharactorDetail.text="There used to be penguins in \nthe Antarctic.Humans caught \nall of them.";
			}
			break;

		}
	}

	/// <summary>
	/// Once the fade ends, levelPassed is capped to the last level: with totalLevel 20 and
	/// levelPassed 20, cLevel is 19. fadeIn runs another 0.7 second fade before loading, so the
	/// mapType write lands first.
	/// </summary>
	public void continueLevel() {
		PanelFade.SetActive (true);
		PanelFade.GetComponent<Image> ().DOFade (1, 0.7f).OnComplete (() => {
			int levelPassed = GameData.getInstance ().levelPassed;
			if (levelPassed < GameData.totalLevel) {
				GameData.getInstance ().cLevel = levelPassed;
			} else {
				GameData.getInstance ().cLevel = GameData.totalLevel - 1;
			}
			GameManager.getInstance ().playSfx ("click");
			fadeIn ("level1");
			GameData.mapType = 4 - cIndex;

			PlayerPrefs.SetInt ("mapType", GameData.mapType);
		});
	}

	public void backMain(){
		GameManager.getInstance().playSfx("click");
	}
	public void loadGameScene()
	{
		// cLevel 0 loads the scene "level1".
		Application.LoadLevel("level"+(GameData.getInstance().cLevel+1));
	}
	/// <summary>
	/// Loads the main scene.
	/// </summary>
	public void loadMainScene() {
		fadeIn ("MainMenu");
	}

	public void fadeIn(string levelname) {
		PanelFade.SetActive (true);
		PanelFade.GetComponent<Image> ().DOFade (1, 0.7f).OnComplete (() => {
			loadnewlevel (levelname);
		});
	}

	void loadnewlevel(string levelname) {		
		Application.LoadLevel (levelname);
	}
}
