/*
 * Plays each feature of the game through GameTest's helpers: a test seeds PlayerPrefs or a board
 * string, starts with Start or Play, drives the host with click, tap, wait and key commands, then
 * checks scenes, labels, mapData cells indexed [column][row], PlayerPrefs and printed lines.
 * Restart saves PlayerPrefs and runs again on fresh statics, so a test sees what a new run reads
 * back.
 */
using System.Linq;
using Billing;
using Polymer;
using UnityEngine;
using Xunit;

/// <summary>Each thing that the game does, played through the host as a player would.</summary>
public class PlayTests : GameTest {
	/// <summary>
	/// A stored sfx of 1 shows soundToggle on, while with no music setting stored musicToggle is
	/// off and bgmusic loops.
	/// </summary>
	[Fact]
	public void StartKeepsMusicOpensMainMenuAndLoadsTheSettings() {
		PlayerPrefs.SetInt("sfx", 1);
		Start();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("music"));
		MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		Assert.False(menu.musicToggle.isOn);
		Assert.True(menu.soundToggle.isOn);
		Assert.Contains("sound: bgmusic (loop)", Output());
	}

	/// <summary>
	/// Each click flips a toggle, so the second ToggleMusic click restores the loop; the exact two
	/// printed lines show that the first click, which stored sound as 1, printed nothing.
	/// </summary>
	[Fact]
	public void SoundTogglesMuteUnmuteAndHoldAtTheNextStart() {
		Start();
		Output();
		Run("click ToggleMusic");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.DoesNotContain(GameObject.Find("music").GetComponents<AudioSource>(), s => s.isPlaying);
		Run("click ToggleSfx", "click ToggleMusic");
		Assert.Equal(new[] { "sound: click", "sound: bgmusic (loop)" }, Output().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
		Restart();
		MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		Assert.False(menu.musicToggle.isOn);
		Assert.True(menu.soundToggle.isOn);
	}

	/// <summary>
	/// Shop is checked at 0.9 seconds, not yet loaded, and at 1.1, loaded; Escape after a restart
	/// quits just as btnQuitYes does.
	/// </summary>
	[Fact]
	public void MainMenuButtons() {
		Start();
		Run("click btnReview", "click btnMore");
		string o = Output();
		Assert.Contains("open URL: http://play.google.com/store/apps/details?id=" + Const.AndroidBuddleId, o);
		Assert.Contains("open URL: http://itunes.apple.com/", o);
		Run("click btnShop", "wait 0.9");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("store", Application.loadedLevelName);
		foreach (var (button, scene) in new[] { ("btnSetting", "Setting"), ("btnGameTip", "GameTip") }) {
			Application.LoadLevel("MainMenu");
			Run("wait 0.1", "click " + button, "wait 0.1");
			Assert.Equal(scene, Application.loadedLevelName);
		}
		Application.LoadLevel("MainMenu");
		Run("wait 0.1", "click btnQuitYes");
		Assert.True(Engine.quit);
		Restart();
		Run("key Escape");
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// Without a saved board the button reaches level1 between 0.5 and 1.1 seconds; with jewMap set
	/// it first opens panelHint.
	/// </summary>
	[Fact]
	public void StartFadesIntoLevel1AndASavedGameIsContinued() {
		Start();
		Run("click LoadGameButton", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run("wait 0.6");
		Assert.Equal("level1", Application.loadedLevelName);
		PlayerPrefs.SetString("jewMap", Board((0, 0, 5), (4, 1, 6)));
		Restart();
		Run("click LoadGameButton");
		Assert.NotNull(GameObject.Find("panelHint"));
		Run("click btnContinue", "wait 2");
		Assert.Equal(5, Game().mapData[0][0]);
		Assert.Equal(6, Game().mapData[4][1]);
	}

	[Fact]
	public void OpponentMenuSwitchesStartsWithThatOpponentAndGoesBack() {
		PlayerPrefs.SetString("coin", "350");
		Play(Board((0, 0, 1)));
		Run("click btnLevel", "wait 1.5");
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Assert.Equal("Choose An Opponent", Label("lb_title"));
		Assert.Equal("Best Score:0", Label("lbTotalScore"));
		Assert.Equal("350", Label("lbTotalCoin"));
		Assert.Equal("Tailless Monkey", Label("lbCharactorName"));
		Run("click btnLeft", "wait 0.4");
		Assert.Equal("Sand Tiger", Label("lbCharactorName"));
		Run("click btnStart", "wait 2");
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("mapType"));
		Assert.NotNull(GameObject.Find("j1_1(Clone)"));
		Run("click btnLevel", "wait 1.2", "click btnBack", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ThreeEqualPiecesMergeScoreAndTheNextPieceComes() {
		// Hand 2, preview 3: the 2s at (0,0) and (1,1) both touch (1,0), so placing there joins
		// three 2s into one 3, and the preview 3 moves into hand.
		TouchGame game = Play(Board((0, 0, 2), (1, 1, 2), (4, 4, 3), (5, 4, 3), (5, 5, 3)), hand: 2, preview: 3);
		Place(1, 0);
		Assert.Equal(3, game.mapData[1][0]);
		Assert.Equal(0, game.mapData[0][0] + game.mapData[1][1]);
		Assert.Equal("600", Label("scoreTxt"));
		Assert.Equal("600", PlayerPrefs.GetString("score"));
		Assert.Equal(3, PlayerPrefs.GetInt("cjew"));
		// A square of four counts each piece once: 3 x 100 x 4.
		Place(4, 5);
		Assert.Equal(4, game.mapData[4][5]);
		Assert.Equal("1800", Label("scoreTxt"));
	}

	[Fact]
	public void AFullBoardEndsTheGameKeepsReportsTheBestAndClearsTheSave() {
		PlayerPrefs.SetString("score", "5000");
		PlayerPrefs.SetString("bestScore", "100");
		// NearlyFull gives cell (c, r) the value 1 + (c + 2r) % 5, so the neighbours of (5,5) are
		// (4,5) = 5 and (5,4) = 4; the hand of 1 merges with neither and fills the last cell.
		Play(NearlyFull());
		Output();
		Place(5, 5);
		// The score 5000 beats the stored best of 100, so it becomes the best and is reported.
		Assert.True(data.isFail);
		Assert.Equal("Score: 5000", Label("lbScore"));
		Assert.Equal("5000", PlayerPrefs.GetString("bestScore"));
		Assert.Contains("leaderboard leaderboard: score 5000 reported", Output());
		Assert.Equal("", PlayerPrefs.GetString("jewMap"));
		Assert.Equal(0, PlayerPrefs.GetInt("continueGame"));
	}

	[Fact]
	public void APlacedTroublemakerWalksToAFreeCell() {
		TouchGame game = Play(Board((0, 1, 3)), hand: 1001, preview: 2);
		Place(0, 0);
		Assert.Equal(0, game.mapData[0][0]);
		Assert.Equal(1001, game.mapData[1][0]);
		// The save lists columns of six cells: column 0 reads 0,3,0,0,0,0 and column 1 begins with
		// 1001 at row 0.
		Assert.StartsWith("0_3_0_0_0_0_1001_", PlayerPrefs.GetString("jewMap"));
	}

	[Fact]
	public void ReadySlotsStoreAndSwapThePieceInHand() {
		// ready0 parks the hand 3 in the slot saved as ready1 and takes the preview 4 into hand;
		// ready1 then swaps slot and hand.
		Play(Board((5, 5, 1)), hand: 3, preview: 4);
		Run("tap ready0");
		Assert.Equal(3, PlayerPrefs.GetInt("ready1"));
		Assert.Equal(4, PlayerPrefs.GetInt("cjew"));
		Run("tap ready1");
		Assert.Equal(4, PlayerPrefs.GetInt("ready1"));
		Assert.Equal(3, PlayerPrefs.GetInt("cjew"));
	}

	[Fact]
	public void AnItemThatIsNotHeldIsBoughtThenUsed() {
		// With no bomb held, the tap opens the offer and btnYes pays 125 of the starting 200
		// coins; the next tap arms the bomb, and Place clears (2,2) alone.
		TouchGame game = Play(Board((2, 2, 5), (4, 4, 6)));
		Run("tap bomb");
		Assert.Equal("Bomb", Label("lbName"));
		Assert.Equal("125", Label("lbCost"));
		Assert.StartsWith("Remove any object.", Label("lbDetail"));
		Run("click btnYes");
		Assert.Equal("75", Label("money"));
		Assert.Equal(1, data.nBomb);
		Run("tap bomb");
		Place(2, 2);
		Assert.Equal(0, game.mapData[2][2]);
		Assert.Equal(6, game.mapData[4][4]);
		Assert.Equal(0, data.nBomb);
	}

	[Fact]
	public void TheGameIsSavedAndRestoredAtTheNextStart() {
		PlayerPrefs.SetInt("nBomb", 1);
		// The 2 placed at (0,2) joins the two 2s above it into a 3 worth 600.
		Play(Board((0, 0, 2), (0, 1, 2)), hand: 2, preview: 3);
		Place(0, 2);
		Run("tap ready0");
		int hand = PlayerPrefs.GetInt("cjew");
		Restart();
		Run("click LoadGameButton", "click btnContinue", "wait 2", Tap(5, 5));
		Assert.Equal(3, Game().mapData[0][2]);
		Assert.Equal("600", Label("scoreTxt"));
		Assert.Equal("200", Label("money"));
		Assert.Equal(1, data.nBomb);
		Assert.Equal(3, PlayerPrefs.GetInt("ready1"));
		Assert.Equal(hand, PlayerPrefs.GetInt("cjew"));
	}

	[Fact]
	public void TheTutorialWalksNineStepsSavingNothingThenDealsANewGame() {
		// With no board given, LoadGameButton opens the tutorial; its eight scripted taps save no
		// jewMap, and the tap at (3,3) ends it with six pieces dealt.
		Start();
		Run("click LoadGameButton", "wait 2");
		Assert.True(GameData.isTutorial);
		foreach (var (c, r) in new[] { (1, 5), (1, 5), (2, 5), (2, 5), (5, 0), (5, 0), (5, 0), (5, 0) }) {
			Run(Tap(c, r), "wait 0.5");
		}
		Assert.Equal(200, Game().mapData[5][0]);
		Assert.Equal(200, Game().mapData[5][1]);
		Assert.Equal("", PlayerPrefs.GetString("jewMap"));
		Run(Tap(3, 3), "wait 0.5");
		Assert.False(GameData.isTutorial);
		Assert.Equal(6, Game().mapData.Sum(column => column.Count(v => v != 0)));
		Run("show");
		Assert.DoesNotContain("tutorContext", Output());
	}

	/// <summary>
	/// Pause holds timeCount across 3 seconds, and the coin panel keeps isLock at 3 until closed;
	/// board == null is written out because only the overloaded == counts a destroyed object as
	/// null, which Assert.Null would not.
	/// </summary>
	[Fact]
	public void LevelButtons() {
		Play(Board((0, 0, 1)));
		MainScript main = data.main;
		int seconds = main.timeCount;
		Run("click btnPause", "wait 3");
		Assert.Equal(seconds, main.timeCount);
		Run("click btnPauseClose", "wait 2.1");
		Assert.True(main.timeCount >= seconds + 2);
		Run("click btnMoneyBuy");
		Assert.True(main.panelBuyCoins.activeSelf);
		Assert.Equal(3, data.isLock);
		Run("click btnBuyCoinClose");
		Assert.False(main.panelBuyCoins.activeSelf);
		Assert.Equal(0, data.isLock);
		GameObject board = GameObject.Find("gridbg");
		Run("click btnRestart");
		Assert.True(board == null);
		Assert.Equal("level1", Application.loadedLevelName);
		Output();
		Run("wait 1", "click btnPause", "click btnTitle", "wait 1.1");
		Assert.Contains("ad: interstitial INTERSTITIAL shown", Output());
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AWinScoresSavesReportsAndOpensTheNextScene() {
		Play(Board((0, 0, 1)));
		Output();
		// With timeCount 250, the win stores 350 points and 3 stars for level 0; the scene loaded
		// next is named mainMenu, in lower case.
		data.main.timeCount = 250;
		data.main.gameWin(true);
		Assert.Equal(350, PlayerPrefs.GetInt("levelScore_0"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStar_0"));
		Assert.Contains("leaderboard leaderboard: score 350 reported", Output());
		Run("wait 0.1");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void RewardVideosPayCoinsAndTheBonus() {
		Play(Board((0, 0, 1)));
		// A ready reward pays 125 coins, 200 to 325, and advertisingButton 50 more; with
		// rewardReady false BuyCoin pays nothing.
		Run("click btnMoneyBuy", "click BuyCoin");
		Assert.Equal("325", Label("money"));
		Run("click advertisingButton");
		Assert.Equal(375, data.cCoin);
		Assert.Equal("100", data.main.totalScoreText.text);
		PolyBaseApi.rewardReady = false;
		Run("click BuyCoin", "wait 1");
		Assert.True(data.main.advertisingFailedImage.activeSelf);
		Run("wait 2.1");
		Assert.False(data.main.advertisingFailedImage.activeSelf);
		Assert.Equal(375, data.cCoin);
		Output();
		data.main.TableScreen();
		Assert.Contains("ad: interstitial INTERSTITIAL shown", Output());
	}

	[Fact]
	public void APaidCoinPackAddsSavesAndShowsCoinsAndTurnsAdsOff() {
		Play(Board((0, 0, 1)));
		AppStore.answersPaid = true;
		// Answered as paid, pack 0 adds 3500 to the starting 200 coins and turns ads off, stored
		// as isAds 1.
		GameManager.getInstance().buy(0);
		Assert.Equal("3700", PlayerPrefs.GetString("coin"));
		Assert.Equal("3700", Label("money"));
		Assert.False(GameData.isAds);
		Assert.Equal(1, PlayerPrefs.GetInt("isAds"));
	}

	[Fact]
	public void SignInReportsTheBestScoreAndTheMenuShowsTheLeaderboard() {
		PlayerPrefs.SetString("bestScore", "1234");
		Start();
		Assert.Contains("leaderboard leaderboard: score 1234 reported", Output());
		Run("click btnGC");
		Assert.Contains("leaderboard shown: leaderboard 1234", Output());
	}

	[Fact]
	public void TestModePlaysItselfAndStartsAgainAfterALoss() {
		// With only (5,5) free the self-playing game loses; the loop waits at most 120 seconds for
		// the board to be destroyed, then checks that the new game is in test mode too.
		Host.Register(true);
		Play(NearlyFull());
		GameObject board = GameObject.Find("gridbg");
		for (int i = 0; i < 120 && board != null; i++) {
			Run("wait 1");
		}
		Assert.True(board == null);
		Assert.Contains("sound: gameover", Output());
		Assert.True(Game().testmode);
	}
}
