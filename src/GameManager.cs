/*
 * Keeps one lazily created GameManager that ties together audio, saved progress, Social platform
 * scores, ad calls and in-app purchases. The first getInstance call runs initSth, which finds the
 * "music" object every audio call uses, triggers ads and takes the Purchaser from that same
 * object. init, guarded by a static flag, copies PlayerPrefs values into GameData and then starts
 * Social authentication, whose success callback submits the best score. playMusic and playSfx load
 * clips from Resources and play them through musicScript, and record sources so the stop methods
 * can reach them. buy starts a purchase, and purchansedCallback credits coins and turns ads off.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Polymer;
using System.Collections.Generic;

public class GameManager {
	public static GameManager instance;

	//current bg music play
	private GameObject music;
	/// <summary>
	/// Static, so once set, init skips the load on every later call in this run, including each
	/// MainMenu Start.
	/// </summary>
	public static bool inited = false;
	public string fontName = "";

	public bool noToggleSound;
	/// <summary>
	/// Set only on successful authentication; submitGameCenter returns early while it is false.
	/// </summary>
	bool  isAuthenticated=false;
	public bool isCached = false;
	public bool showAfterCache = false;
	private bool isInited = false;
	//商店

	public static Purchaser purchaser;
	public const string CONSUMABLE0 = "farmCombin0";
    public const string CONSUMABLE1 = "farmCombin1";
    public const string CONSUMABLE2 = "farmCombin2";
    public const string CONSUMABLE3 = "farmCombin3";
    public const string CONSUMABLE4 = "farmCombin4";
    public const string CONSUMABLE5 = "farmCombin5";
    public const string CONSUMABLE6 = "farmCombin6";

	public const string publishKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	private int selectedItemIndex = 0;
	private string LOCATION_TOP = "isNTop";
	private int isVis = 1;
	
	void Start () {

	}

	/// <summary>
	/// music must be found first: playMusic, playSfx and stopMusic return or do nothing while it is
	/// null, and it is not looked up again later.
	/// </summary>
	public void initSth() {
		music = GameObject.Find ("music");
		initInterestitial ();
		showInterestitial ();
		showBanner ();
		initStore ();
	}
	
	void Update () {

	}
	
	/// <summary>
	/// Scans every loaded GameObject and keeps the last match, so with duplicate names the result
	/// depends on enumeration order; returns null when nothing matches.
	/// </summary>
	public GameObject getObjectByName(string objname) {
		GameObject result = null;
		
		foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))){
			if (obj.name==objname){
				result=obj;
			}
		}
		return result;
	}
	
	/// <summary>
	/// The first call builds the instance and runs initSth, so the "music" object must already be
	/// in the scene then or audio stays silent.
	/// </summary>
	public static GameManager getInstance() {
		if (instance == null) {
			instance = new GameManager ();
			instance.initSth();
		}
		return instance;
	}

	public string musicName=string.Empty;
	/// <summary>
	/// Returns early when the same background track is already held, unless isforce is set. Plays
	/// only when isSoundOn is 0, the value the menu toggle uses for sound on, and stops the old
	/// bgMusic first.
	/// </summary>
	public void playMusic(string str,bool isforce=false) {
		if (!isforce && bgMusic != null && musicName==str) {
			return;
		}
		if (!music)
			return;
		AudioSource source=null;
		var audio_clip =(AudioClip) Resources.Load(str,typeof(AudioClip));
		if (GameData.getInstance().isSoundOn==0) {
			if (bgMusic) {
				bgMusic.Stop();
			}
			source=music.GetComponent<musicScript>().PlayAudioClip(audio_clip, true);
			// Only names starting with "bg" become the tracked bgMusic, e.g. "bgmusic" sets
			// musicName; str needs at least two characters for this Substring.
			if (str.Substring(0,2)=="bg") {
				musicName=str;
				bgMusic=source;
			}
		}
	}
	
	/// <summary>
	/// Sources that stopAllSFX stops; sfxdic marks a clip name with 1 once a source for it is
	/// listed.
	/// </summary>
	List<AudioSource> currentSFX=new List<AudioSource>();
	Dictionary<string,int> sfxdic=new Dictionary<string,int>();
	AudioSource bgMusic=new AudioSource();
	//sfx
	public AudioSource playSfx(string str) {
		AudioSource source=null;
		if (!music)
			return null;
		
		var audio_clip =(AudioClip) Resources.Load(str,typeof(AudioClip));
		if (GameData.getInstance().isSfxOn==0) {
			source=music.GetComponent<musicScript>().PlayAudioClip(audio_clip, false);
			if (source!=null) {
				if (!sfxdic.ContainsKey(str) || sfxdic[str] != 1) {
					currentSFX.Add(source);
					sfxdic[str]=1;
				}
			}
			
		}
		return source;
	}
	
	/// <summary>
	/// Clearing musicName lets the next playMusic of the same track play instead of being skipped.
	/// </summary>
	public void stopBGMusic() {
		if (bgMusic) {
			bgMusic.Stop();
			musicName=string.Empty;
		}
	}
	
	
	public void stopAllSFX() {
		foreach (AudioSource source in currentSFX) {
			if (source !=null) {
				source.Stop();
			}
		}
		currentSFX.Clear();
		sfxdic.Clear();
	}
	
	/// <summary>
	/// With no name, stops the first AudioSource found under music, possibly on music itself, and
	/// ends. Otherwise stops the first source whose clip name matches and resets that name's sfxdic
	/// mark to 0 so playSfx lists it again. The assignment to musicName changes only this
	/// parameter, not the field.
	/// </summary>
	public void stopMusic(string musicName="") {
		if (music) {
			AudioSource[] sources=music.GetComponentsInChildren<AudioSource>();
			foreach (AudioSource item in sources) {
				if (musicName ==string.Empty) {
					item.Stop();
					break;
				}
				if (item &&  item.clip!=null) {
					string name=item.clip.name;
					if (name==musicName) {
						item.Stop();
						musicName=string.Empty;
						if (sfxdic.ContainsKey(name)) {
							sfxdic[name]=0;
						}
						break;
					}
				}
			}
		}
	}
	
	public void toggleSound() {
		GameObject g=GameObject.Find("music");
		int isOn =GameData.getInstance().isSoundOn;
	}

	//SUBMIT TO GAME CENTER
	public void submitGameCenter() {
		// ReportScore does not check authentication itself, so this flag is the gate;
		// HandleAuthenticated calls this right after setting it.
		if (!isAuthenticated) {
			return ;
		}
			long bestScore = GameData.getInstance().bestScore;
			ReportScore(Const.LEADER_BOARD_ID,bestScore);
			Debug.Log("best scoree"+bestScore);
	}


	/// <summary>
	/// Appends one lvStar entry per level, so the inited guard keeps repeat calls from duplicating
	/// them. The summed level scores go to bestScore first and are then replaced by the stored
	/// "bestScore" string.
	/// </summary>
	public void init() {
		if (inited)
			return ;
		
		int bestScore=0;
		
		for (int i=0;i<GameData.totalLevel;i++) {
			int levelScore=PlayerPrefs.GetInt("levelScore_"+i,0);
			bestScore+=levelScore;
			
			int levelStar=PlayerPrefs.GetInt("levelStar_"+i,0);
			GameData.getInstance().lvStar.Add(levelStar);
		}
		Debug.Log("bestScore is:"+bestScore);
		
		
		GameData.getInstance().levelPassed=PlayerPrefs.GetInt("levelPassed",0);
		Debug.Log("current passed level = "+GameData.getInstance().levelPassed);
		
		GameData.getInstance().cLevel=GameData.getInstance().levelPassed;
		
		GameData.getInstance().bestScore=bestScore;
		
		GameData.getInstance().isSoundOn = PlayerPrefs.GetInt("sound",0);
		GameData.getInstance().isSfxOn = PlayerPrefs.GetInt("sfx",0);
		GameData.getInstance().tipRemain=PlayerPrefs.GetInt("tipRemain",0);
		// long.Parse throws FormatException if the stored string is not a number.
		GameData.getInstance().bestScore = long.Parse(PlayerPrefs.GetString("bestScore","0"));
		GameData.getInstance().cScore = long.Parse( PlayerPrefs.GetString("score","0"));
		// Best score is raised to the saved current score: best 500 and score 800 give best 800.
		if (GameData.getInstance().cScore>= GameData.getInstance().bestScore) {
			GameData.getInstance().bestScore=GameData.getInstance().cScore;
		}

		// A stored 0, the default, means ads are shown; purchansedCallback stores 1.
		GameData.isAds= PlayerPrefs.GetInt("isAds",0)==0?true:false;
		
		GameData.getInstance().controlType = PlayerPrefs.GetInt("controlType",1);
		
		//游戏成就
		initGameCenter ();
		
		initLocalize ();
		
		// Set last, so if a step above throws, the next call runs the whole load again.
		inited=true;
	}
	
	public void initLocalize() {
	}
	
	#region game center
	public void initGameCenter() {
		Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	void HandleAuthenticated(bool success) {
		if (success) {
			// Load friends
			Social.localUser.LoadFriends(HandleFriendsLoaded);
			
			// Load achievements
			Social.LoadAchievements(HandleAchievementsLoaded);
			
			// Load all achievement descriptions, for e.g. the title and image
			Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);
			
			isAuthenticated=true;

			submitGameCenter();
		}
	}
	
	void HandleFriendsLoaded(bool success) {
		 
		foreach (IUserProfile friend in Social.localUser.friends) {
		}
	}
	
	void HandleAchievementsLoaded(IAchievement[] achievements) {
		foreach (IAchievement achievement in achievements) {
		}
	}
	
	void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) {
		foreach (IAchievementDescription achievementDescription in achievementDescriptions) {
		}
	}
	
	/// <summary>
	/// Checks the platform's own authenticated state rather than isAuthenticated.
	/// </summary>
	public void ReportProgress(string achievementId, double progress) {
		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}
	
	void HandleProgressReported(bool success) {
	}
	
	public void ShowAchievements() {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}
	}
	
	public void ReportScore(string leaderboardId, long score) {
		Debug.Log("submitting score to GC...");
		Social.ReportScore(score, leaderboardId, HandleScoreReported);
	}
	
	public void HandleScoreReported(bool success) {
	}
	
	public void ShowLeaderboard() {
		Debug.Log("showLeaderboard");
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}
	}
	#endregion game center 
	
	#region 只對ios起作用的
	
	public void buyFullVersion() {
	}
	#endregion
	
	#region admob
	public void setBannerVisible(bool isVisible) {
	}
	
	public void showBanner() {
		if (Application.internetReachability==NetworkReachability.NotReachable)
			return;
		
		if (GameData.isAds) {
		}
	}
	
	public void initInterestitial() {
		if (GameData.isAds) {
		}
	}
	
	public void showInterestitial(bool rnd=true) {
		if (GameData.isAds) {
			PolyBaseApi.showIntersitialAd("INTERSTITIAL");
		}
	}
	
	void onInterstitialReadyed() {
	}
	#endregion

	/// <summary>
	/// purchaser stays null when "music" is missing or has no Purchaser, and buy then throws
	/// NullReferenceException.
	/// </summary>
	void initStore() {
		GameObject g=GameObject.Find("music");
		if (g!=null) {
			purchaser=g.GetComponent<Purchaser>();
		}
	}
	/// <summary>
	/// Indexes 0 to 6 map to product ids "pack0" to "pack6"; any other index does nothing.
	/// </summary>
	public void buy(int index) {
		switch (index) {
		case 0:
			purchaser.BuyConsumable("pack0");
			break;
		case 1:
			purchaser.BuyConsumable("pack1");
			break;
		case 2:
			purchaser.BuyConsumable("pack2");
			break;
		case 3:
			purchaser.BuyConsumable("pack3");
			break;
		case 4:
			purchaser.BuyConsumable("pack4");
			break;
		case 5:
			purchaser.BuyConsumable("pack5");
			break;
		case 6:
			purchaser.BuyConsumable("pack6");
			break;
		}
	}

	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	/// <summary>
	/// Credits coins for the bought pack, e.g. "pack2" adds 12000, then saves the total as the
	/// "coin" string that LevelMenu shows. An unknown id adds nothing but still saves and turns ads
	/// off.
	/// </summary>
	public void purchansedCallback(string id) {

		//purchased success
		switch (id) {
		case "pack0":
			GameData.getInstance().cCoin += 3500;
			break;
		case "pack1":
			GameData.getInstance().cCoin += 7800;
			break;
		case "pack2":
			GameData.getInstance().cCoin += 12000;
			break;
		case "pack3":
			GameData.getInstance().cCoin += 18000;
			break;
		case "pack4":
			GameData.getInstance().cCoin += 25000;
			break;
		case "pack5":
			GameData.getInstance().cCoin += 38000;
			break;
		case "pack6":
			GameData.getInstance().cCoin += 100000;
			break;
		}

		PlayerPrefs.SetString ("coin",GameData.getInstance().cCoin.ToString());
		GameObject g=GameObject.Find("gridbg");
		if (g!=null) {
			g.SendMessage("refreshCoin");
		}
		PlayerPrefs.Save ();
		// Written after Save, so this value reaches disk with the next PlayerPrefs save.
		PlayerPrefs.SetInt ("isAds",1);
		GameData.isAds = false;
		GameManager.getInstance().setBannerVisible(false);
	}
}
