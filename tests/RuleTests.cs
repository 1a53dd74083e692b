/*
 * Drives a level through the shared GameTest helpers and checks merges, items, the coin prompt,
 * board saving and the win and fail outcomes. Each test sets PlayerPrefs or a board first, then
 * asserts on mapData, labels, PlayerPrefs and logged output.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest {
	[Fact]
	public void MergesChainIntoTheNextLevels() {
		TouchGame game = Play(Board((0, 0, 1), (0, 1, 1), (2, 0, 2), (3, 0, 2)));
		// The level-1 pair and the level-2 pair beside (1,0) are all used up, leaving one level-3
		// piece there and the four neighbours empty.
		Place(1, 0);
		Assert.Equal(3, game.mapData[1][0]);
		Assert.Equal(0, game.mapData[0][0] + game.mapData[0][1] + game.mapData[2][0] + game.mapData[3][0]);
		Assert.Equal("900", Label("scoreTxt"));
	}

	[Fact]
	public void TheWildcardClimbsToTheFirstLevelThatMerges() {
		PlayerPrefs.SetInt("nAllFit", 1);
		TouchGame game = Play(Board((0, 0, 3), (0, 1, 3), (2, 0, 1)));
		Run("tap allfit");
		Place(1, 0);
		// The lone level-1 piece at (2,0) forms no group, so the wildcard joins the level-3 pair
		// as 4 and (2,0) keeps its 1.
		Assert.Equal(4, game.mapData[1][0]);
		Assert.Equal(1, game.mapData[2][0]);
		Assert.Equal(0, game.mapData[0][0] + game.mapData[0][1]);
	}

	[Fact]
	public void TwoEqualPiecesDoNotMerge() {
		TouchGame game = Play(Board((0, 0, 1)));
		Place(1, 0);
		Assert.Equal(1, game.mapData[0][0]);
		Assert.Equal(1, game.mapData[1][0]);
		Assert.Equal("0", Label("scoreTxt"));
	}

	[Fact]
	public void ATrappedTroublemakerIsBuriedAndTombsMergeIntoAChestThatPays() {
		TouchGame game = Play(Board((0, 0, 1001), (0, 1, 200), (0, 2, 200), (1, 0, 201), (2, 0, 201)));
		// The far-corner move leaves the troublemaker at (0,0) boxed in, so it is buried and the
		// tombs around it combine into a 202 chest.
		Place(5, 5);
		Assert.Equal(202, game.mapData[0][0]);
		Assert.Equal(0, game.mapData[0][1] + game.mapData[0][2] + game.mapData[1][0] + game.mapData[2][0]);
		Run("wait 0.5", Tap(0, 0));
		Assert.Equal(0, game.mapData[0][0]);
		Assert.Equal("300", Label("money"));
	}

	[Fact]
	public void TheBombTurnsATroublemakerIntoATomb() {
		PlayerPrefs.SetInt("nBomb", 1);
		TouchGame game = Play(Board((3, 3, 1001), (0, 0, 1)));
		Run("tap bomb");
		Place(3, 3);
		Assert.Equal(200, game.mapData[3][3]);
	}

	[Fact]
	public void TheShoveLiftsAPieceIntoTheHand() {
		PlayerPrefs.SetInt("nShove", 1);
		TouchGame game = Play(Board((2, 2, 5), (4, 4, 6)));
		Run("tap shove");
		Place(2, 2);
		Assert.Equal(0, game.mapData[2][2]);
		Assert.Equal(5, PlayerPrefs.GetInt("cjew"));
	}

	[Fact]
	public void WithTooFewCoinsYesOpensTheCoinPanelAndNoCancels() {
		PlayerPrefs.SetString("coin", "100");
		Play(Board((0, 0, 1)));
		// With only 100 coins the shove cannot be bought, so yes opens the coin panel and spends
		// nothing.
		Run("tap shove", "click btnYes");
		Assert.True(data.main.panelBuyCoins.activeSelf);
		Assert.Equal(100, data.cCoin);
		Assert.Equal(0, data.nShove);
		Run("click btnBuyCoinClose", "click btnNo");
		Assert.Null(GameObject.Find("buyItemPanel"));
		Assert.Equal(0, data.isLock);
		Assert.Equal("", data.cBuyItem);
	}

	[Fact]
	public void TheSavedBoardRoundTripsAllThirtySixCells() {
		string board = NearlyFull();
		Play(board);
		Run(Tap(5, 5));
		Assert.Equal(board, PlayerPrefs.GetString("jewMap"));
	}

	[Theory]
	[InlineData(300, 300, 3)]
	[InlineData(305, 295, 2)]
	[InlineData(310, 290, 1)]
	[InlineData(311, 289, 0)]
	public void AWinScoresSixHundredLessTheSecondsWithStarBands(int seconds, int score, int stars) {
		Play(Board((0, 0, 1)));
		// The score is 600 minus timeCount. For example, 305 s gives 295, and the stars drop one
		// band past 300, 305 and 310 seconds.
		data.main.timeCount = seconds;
		data.main.gameWin();
		Assert.Equal(score, PlayerPrefs.GetInt("levelScore_0"));
		Assert.Equal(stars, PlayerPrefs.GetInt("levelStar_0"));
	}

	[Fact]
	public void AWinSavesOnlyABetterScoreAndMoreStars() {
		Play(Board((0, 0, 1)));
		data.main.timeCount = 100;
		// The first win stores 500 and 3 stars. The second would store 292 and 1 star, so neither
		// saved value changes.
		data.main.gameWin();
		data.main.timeCount = 308;
		data.main.gameWin();
		Assert.Equal(500, PlayerPrefs.GetInt("levelScore_0"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStar_0"));
		Assert.Equal(500, data.bestScore);
	}

	[Fact]
	public void AFailCountsOnceAndEveryFourthShowsAnInterstitial() {
		Play(Board((0, 0, 1)));
		for (int i = 1; i <= 4; i++) {
			Output();
			// The second call in a round must not count again. Only the fourth counted fail logs
			// an interstitial.
			data.main.gameFailed();
			data.main.gameFailed();
			Assert.Equal(i == 4, Output().Contains("ad: interstitial"));
			Run("click btnRetry", "wait 0.1");
		}
	}
}
