// Stand-in for the engine's editor and player: builds the game's scenes in code and feeds it a player's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder registered here runs when the engine loads that scene, or the first time it loads
/// that resource. Main then turns each line of input into a click, a press, a key, a wait or a
/// printout.
/// </summary>
public static class Host {
	static readonly string[] sounds = { "bgmusic", "click", "select", "applaud", "gamelose", "gameover", "getcoin", "useItem", "hammer", "synthetic" };
	/// <summary>
	/// These are piece values. With map types 1 to 3 they make 57 resources named
	/// j&lt;value&gt;_&lt;mapType&gt;, such as j101_2.
	/// </summary>
	static readonly int[] pieces = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 101, 102, 103, 200, 201, 202, 1001 };

	public static void Main(string[] args) {
		// Settings and progress live in prefs.json in the working directory, and Save writes them
		// back once input ends.
		PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "prefs.json"));
		Register(args.Contains("--testmode"));
		// LoadLevel only marks the scene. Wait(0.1f) runs three frames: the first builds
		// StartSplash, the second runs its Start (which asks for MainMenu) and then builds
		// MainMenu, and the third runs MainMenu's Start.
		Application.LoadLevel("StartSplash");
		Engine.Wait(0.1f);
		string line;
		// Reading stops at the end of input, or once Application.Quit sets Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Command(line);
		}
		PlayerPrefs.Save();
	}

	/// <summary>Registers a builder for each scene that the scripts load and for each resource.</summary>
	public static void Register(bool testmode) {
		// The "music" object carries the sound player, the purchaser and StartSplash, whose Start
		// keeps the object through later loads.
		Engine.AddScene("StartSplash", () => {
			Camera();
			var music = new GameObject("music");
			music.AddComponent<musicScript>();
			music.AddComponent<Purchaser>();
			music.AddComponent<StartSplash>();
		});
		Engine.AddScene("MainMenu", MainMenuScene);
		Engine.AddScene("LevelMenu", LevelMenuScene);
		// There is one scene per level, level1 up to GameData.totalLevel (1 here), and each
		// builder passes on the test mode flag.
		for (int i = 1; i <= GameData.totalLevel; i++) {
			Engine.AddScene("level" + i, () => LevelScene(testmode));
		}
		Engine.AddScene("GameTip", () => {
			Camera();
			Obj("GameTip").AddComponent<GameTip>();
		});
		Engine.AddScene("Setting", () => Camera());
		Engine.AddScene("store", () => Camera());
		foreach (string s in sounds) {
			// Each pass of foreach has its own s, so every clip is named after its own sound.
			Engine.AddResource(s, () => new AudioClip { name = s });
		}
		for (int mapType = 1; mapType <= 3; mapType++) {
			foreach (int value in pieces) {
				// name and value are declared inside the loop so each builder keeps its own pair;
				// value 3 on map type 1 gives j3_1.
				string name = "j" + value + "_" + mapType;
				Engine.AddResource(name, () => Piece(name, value));
			}
		}
	}

	static GameObject Piece(string name, int value) {
		var g = new GameObject(name);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		// Value 1001 is the monster. Its MonsterAction and a second Animator sit on a child named
		// monster, and the piece itself gets no Jew.
		if (value == 1001) {
			GameObject monster = Obj("monster", g);
			monster.AddComponent<MonsterAction>();
			monster.AddComponent<Animator>();
		} else {
			g.AddComponent<Jew>();
		}
		return g;
	}

	static void MainMenuScene() {
		Camera();
		var menu = Obj("MainMenu").AddComponent<MainMenu>();
		// mask and panelHint start inactive, so they and their children stay hidden until a script
		// shows them.
		menu.mask = Inactive(Obj("mask"));
		menu.mask.AddComponent<Image>();
		// Wire passes the clicked object itself, so the shared OnClick receives the toggle's
		// GameObject, named ToggleMusic or ToggleSfx.
		menu.musicToggle = Toggle("ToggleMusic", menu.OnClick);
		menu.soundToggle = Toggle("ToggleSfx", menu.OnClick);
		foreach (string name in new[] { "btnSetting", "btnReview", "btnMore", "buttonFull", "btnGC", "btnGameTip", "btnShop", "btnQuitYes", "btnQuitNo" }) {
			Button(name, null, menu.OnClick);
		}
		// The two handlers are added in the order given: OnClick with the button, then
		// StartGameButton.
		Button("LoadGameButton", null, menu.OnClick, g => menu.StartGameButton());
		menu.panelHint = Inactive(Obj("panelHint"));
		// Label puts a Text named Text under the object that Button returns, and its text is set
		// at once.
		Label("Text", Button("btnContinue", menu.panelHint, menu.OnClick, g => menu.loadLevelMenu())).text = "Continue";
		Label("Text", Button("NewGameButton", menu.panelHint, menu.OnClick, g => menu.NewGameButton())).text = "New Game";
	}

	static void LevelMenuScene() {
		Camera();
		var menu = Obj("LevelMenu").AddComponent<LevelMenu>();
		menu.levelframe0 = Obj("levelframe0");
		menu.levelframe1 = Obj("levelframe1");
		menu.levelframe2 = Obj("levelframe2");
		menu.btnLeft = Button("btnLeft", null, g => menu.OnLeftPage());
		menu.btnRight = Button("btnRight", null, g => menu.OnRightPage());
		menu.mask = Obj("mask");
		menu.PanelFade = Inactive(Obj("PanelFade"));
		menu.PanelFade.AddComponent<Image>();
		foreach (string name in new[] { "lb_title", "lbTotalScore", "lbTotalCoin", "lbCharactorName", "lbCharactorDetail" }) {
			Label(name);
		}
		Label("Text", Button("btnStart", null, g => menu.continueLevel()));
		Label("Text", Button("btnBack", null, g => menu.backMain(), g => menu.loadMainScene()));
	}

	static void LevelScene(bool testmode) {
		Camera();
		GameObject grid = Obj("gridbg");
		var touch = grid.AddComponent<TouchGame>();
		touch.testmode = testmode;
		// The board's box is 3.072 square, centred at (0, 0.612), so it spans x −1.536 to 1.536
		// and y −0.924 to 2.148. The ready slots (y 2.7 to 3.3) and the item boxes (y −2.3 to
		// −1.7) lie outside it.
		var board = grid.AddComponent<BoxCollider2D>();
		board.offset = new Vector2(0, 0.612f);
		board.size = new Vector2(3.072f, 3.072f);
		foreach (string name in new[] { "jcontainer", "grideage", "selected", "hand", "explodeanim", "combineanim", "combineanim2" }) {
			Obj(name);
		}
		// At y 20, gameover sits outside the camera's view of y −4.8 to 4.8.
		Obj("gameover", null, 0, 20);
		Label("Text", Obj("money", Obj("moneyC", null, 2.2f, 4.2f)));
		Label("Text", Obj("scoreTxtTitle", null, -2, 4.2f));
		Label("Text", Obj("scoreTxt", null, -1, 4.2f));
		GameObject scoreLabels = Obj("scoreLabels");
		for (int i = 0; i < 3; i++) {
			Label("lbcScore" + i, scoreLabels);
			Obj("redplus" + (i + 1));
		}
		Obj("preview", null, -0.6f, 3);
		for (int i = 0; i < 3; i++) {
			// These are three ready slots at x 0.4, 1.2 and 2.0, y 3, each with a 0.6 box to tap.
			Box(Obj("ready" + i, null, 0.4f + 0.8f * i, 3));
		}
		GameObject items = Obj("itemSection");
		string[] itemNames = { "allfit", "bomb", "shove" };
		for (int i = 0; i < 3; i++) {
			Box(Obj(itemNames[i], items, i - 1, -2));
		}
		touch.spHelp = Inactive(Obj("spHelp"));
		touch.tutorContext = Label("tutorContext", touch.spHelp);
		GameObject scoreBoard = Inactive(Obj("panelScoreBoard"));
		touch.panelScoreBoard = scoreBoard;
		scoreBoard.AddComponent<PanelScoreBoard>();
		// PanelScoreBoard writes its first two Text children, so lbScore must be made before
		// lbBest.
		Label("lbScore", scoreBoard);
		Label("lbBest", scoreBoard);

		GameObject mainObj = Obj("main");
		var main = mainObj.AddComponent<MainScript>();
		main.touchGame = touch;
		main.bonus = 50;
		main.mask = Obj("mask");
		main.mask.AddComponent<Image>();
		main.panelBuyCoins = Inactive(Obj("panelBuyCoins"));
		main.panelGoldTitle = Label("panelGoldTitle", main.panelBuyCoins);
		Button("BuyCoin", main.panelBuyCoins, g => main.BuyCoin());
		Button("btnBuyCoinClose", main.panelBuyCoins, main.buttonHandler);
		main.panelHelp = Inactive(Obj("panelHelp"));
		main.advertisingButton = Button("advertisingButton", null, g => main.GameOverAdvertising());
		main.totalScoreText = Label("totalScoreText");
		main.advertisingFailedImage = Inactive(Obj("advertisingFailedImage"));
		main.advertisingFailedImage.AddComponent<Image>();
		main.text1 = Label("text1", main.advertisingFailedImage);
		main.text2 = Label("text2", main.advertisingFailedImage);
		foreach (string name in new[] { "btnMain", "btnLevel", "btnRestart", "btnRetry", "btnContinue", "btnAction", "btnPause", "btnPauseClose", "btnHelp", "btnTitle", "btnTip", "btnMoneyBuy" }) {
			Button(name, null, main.buttonHandler);
		}

		GameObject panel = Inactive(Obj("buyItemPanel"));
		// One panel serves as all four of TouchGame's item panels and as MainScript's buy panel,
		// so showing any of them shows this one object.
		touch.buyItemPanel = touch.panelGod = touch.panelHammer = touch.panelShovel = main.panelBuyItems = panel;
		var buy = panel.AddComponent<PanelBuyItem>();
		touch.panelBuyItemS = buy;
		buy.panelGold = main.panelBuyCoins;
		buy.panelGoldTitle = main.panelGoldTitle;
		GameObject icons = Obj("buyItemContainer", panel);
		foreach (string name in itemNames) {
			Obj(name, icons).AddComponent<Image>();
		}
		Label("lbName", panel);
		Label("lbCost", Obj("coin", panel));
		// This btnMoneyBuy calls buy.OnClick with its own name, then buttonHandler.
		Label("Text", Button("btnMoneyBuy", panel, g => buy.OnClick(g.name), main.buttonHandler));
		Label("Text", Button("btnYes", panel, g => buy.OnClick(g.name)));
		Label("Text", Button("btnNo", panel, g => buy.OnClick(g.name)));
		Label("lbbuyTitle", panel);
		Label("lbDetail", panel);
	}

	static void Camera() {
		GameObject g = Obj("Main Camera");
		// The tag lets Camera.main find this camera. At orthographicSize 4.8 the default 960-pixel
		// screen spans 9.6 units, 100 pixels to a unit.
		g.tag = "MainCamera";
		g.transform.position = new Vector3(0, 0, -10);
		g.AddComponent<Camera>().orthographicSize = 4.8f;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0) {
		var g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Inactive(GameObject g) {
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, GameObject parent = null) => Obj(name, parent).AddComponent<Text>();

	static void Box(GameObject g) => g.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);

	/// <summary>
	/// Button returns the object rather than the Button component, so Label can put a Text under
	/// it.
	/// </summary>
	static GameObject Button(string name, GameObject parent, params Action<GameObject>[] handlers) {
		GameObject g = Obj(name, parent);
		Wire(g.AddComponent<Button>(), g, handlers);
		return g;
	}

	static Toggle Toggle(string name, Action<GameObject> handler) {
		GameObject g = Obj(name);
		Obj("Background", g);
		var toggle = g.AddComponent<Toggle>();
		Wire(toggle, g, handler);
		return toggle;
	}

	static void Wire(Selectable s, GameObject g, params Action<GameObject>[] handlers) {
		foreach (Action<GameObject> h in handlers) {
			// Each lambda keeps its own handler and the object; with no handlers, a click does
			// nothing.
			s.onClick.Add(() => h(g));
		}
	}

	/// <summary>One command a line: click NAME, tap X Y, tap NAME, key NAME, wait SECONDS, show.</summary>
	public static void Command(string line) {
		// Repeated spaces are dropped, and a blank line does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string arg = words.Length > 1 ? words[1] : "";
		// The lookup runs for every command, so target is null when the word names no object or is
		// missing.
		GameObject target = GameObject.Find(arg);
		switch (words[0]) {
		// A failed guard falls through to the later cases, so clicking a missing or plain object
		// ends in "cannot do".
		case "click" when target != null && target.GetComponent<Selectable>() != null:
			Engine.Click(target.GetComponent<Selectable>());
			break;
		case "tap" when words.Length == 3:
			// These are screen pixels. With the camera at the origin, tap 320 480 hits world (0,
			// 0).
			Engine.Press(new Vector3(float.Parse(arg), float.Parse(words[2]), 0));
			break;
		case "tap" when target != null:
			// For example, ready0 at (0.4, 3) becomes pixel (360, 780).
			Engine.Press(UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position));
			break;
		// The name must match a KeyCode member exactly, as in key Escape.
		case "key" when Enum.TryParse(arg, out KeyCode key):
			Engine.PressKey(key);
			break;
		case "wait":
			Engine.Wait(float.Parse(arg));
			// wait has already run its own frames, so the closing Wait(0) is skipped.
			return;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("cannot do: " + line);
			// Nothing was pressed, so no frame runs.
			return;
		}
		// Wait runs at least one frame, so the input takes effect before the next line is read.
		Engine.Wait(0);
	}

	static void Show() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>()) {
			// The parent's name tells apart the many labels called Text; one under money prints as
			// "text money/Text:" followed by its text.
			string parent = t.transform.parent == null ? "" : t.transform.parent.name + "/";
			// Newlines become spaces, so each label stays on one line.
			Console.WriteLine("text " + parent + t.name + ": " + t.text.Replace("\n", " "));
		}
		// Only level scenes have gridbg, so the board is printed only there.
		GameObject grid = GameObject.Find("gridbg");
		if (grid != null) {
			TouchGame game = grid.GetComponent<TouchGame>();
			Console.WriteLine("board (column 0-5 across, row 0-5 down):");
			for (int r = 0; r < 6; r++) {
				// mapData is indexed [column][row]. Each value is padded to four characters, six
				// to a row.
				Console.WriteLine(string.Join(" ", Enumerable.Range(0, 6).Select(c => game.mapData[c][r].ToString().PadLeft(4))));
			}
		}
	}
}
