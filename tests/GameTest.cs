using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Billing;
using Polymer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets fresh statics, its own PlayerPrefs file and the host's scenes; its output is
/// captured, and it plays through the host's commands.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	protected GameTest() {
		Console.SetOut(output);
		Fresh();
	}

	/// <summary>A new run of the program: the statics that the scripts keep start over, PlayerPrefs are read from the file.</summary>
	void Fresh() {
		PlayerPrefs.UseFile(prefsFile);
		Engine.Reset();
		GameManager.instance = null;
		GameManager.inited = false;
		GameData.instance = null;
		GameData.isAds = true;
		GameData.mapType = 2;
		GameData.isTutorial = false;
		GameData.back2main = 0;
		typeof(MainScript).GetField("nFail", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		PolyBaseApi.rewardReady = true;
		AppStore.answersPaid = false;
		Social.scores.Clear();
		Host.Register(false);
	}

	/// <summary>Saves as the program does when it ends, then starts it again.</summary>
	protected void Restart() {
		PlayerPrefs.Save();
		Fresh();
		Start();
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefsFile);
	}

	protected static GameData data => GameData.getInstance();

	/// <summary>Everything printed since the last call.</summary>
	protected string Output() {
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	/// <summary>Starts the program; with a board given, as one saved from an earlier game, past the tutorial.</summary>
	protected void Start(string board = null) {
		if (board != null) {
			PlayerPrefs.SetInt("firstPlay", 1);
			PlayerPrefs.SetInt("continueGame", 1);
			PlayerPrefs.SetString("jewMap", board);
		}
		Application.LoadLevel("StartSplash");
		Engine.Wait(0.1f);
	}

	/// <summary>Starts the program and opens level1 with that board, columns left to right.</summary>
	protected TouchGame Play(string board, int hand = 1, int preview = 1) {
		Start(board);
		PlayerPrefs.SetInt("cjew", hand);
		PlayerPrefs.SetInt("cpreview", preview);
		Run("click LoadGameButton", "click btnContinue", "wait 2");
		return Game();
	}

	protected static void Run(params string[] commands) {
		foreach (string c in commands) {
			Host.Command(c);
		}
	}

	/// <summary>A tap on the board's cell in column c, row r (row 0 at the top).</summary>
	protected static string Tap(int c, int r) => "tap " + (192 + 51.2f * c) + " " + (669.2f - 51.2f * r);

	/// <summary>Two taps on the cell: the preview, then the placement.</summary>
	protected static void Place(int c, int r) => Run(Tap(c, r), Tap(c, r), "wait 0.5");

	/// <summary>35 cells whose neighbours all differ, so nothing merges; (5, 5) is empty.</summary>
	protected static string NearlyFull() =>
		Board(Enumerable.Range(0, 35).Select(i => (i / 6, i % 6, 1 + (i / 6 + 2 * (i % 6)) % 5)).ToArray());

	protected static TouchGame Game() => GameObject.Find("gridbg").GetComponent<TouchGame>();

	/// <summary>A board of 36 values, column by column, as saved under "jewMap"; cells given as (column, row, value).</summary>
	protected static string Board(params (int c, int r, int v)[] cells) {
		int[] values = new int[36];
		foreach (var cell in cells) {
			values[cell.c * 6 + cell.r] = cell.v;
		}
		return string.Concat(values.Select(v => v + "_"));
	}

	protected static string Label(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;
}
