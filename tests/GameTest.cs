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
		Console.SetOut(output);
		Host.Register(false);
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
		return GameObject.Find("gridbg").GetComponent<TouchGame>();
	}

	protected static void Run(params string[] commands) {
		foreach (string c in commands) {
			Host.Command(c);
		}
	}

	/// <summary>Two taps on the cell in column c, row r: the preview, then the placement.</summary>
	protected static void Place(int c, int r) {
		string tap = "tap " + (192 + 51.2f * c) + " " + (669.2f - 51.2f * r);
		Run(tap, tap, "wait 0.5");
	}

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
