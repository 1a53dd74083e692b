/*
 * Checks that a new game wipes the saved board and score but keeps coins and items, and that a
 * failed purchase changes nothing.
 */
using UnityEngine;
using Xunit;

public class SaveAndStoreTests : GameTest {
	[Fact]
	public void NewGameClearsTheSavedGameAndKeepsCoinsAndItems() {
		string saved = Board((0, 0, 5), (1, 0, 6), (2, 0, 7));
		Start(saved);
		PlayerPrefs.SetString("coin", "700");
		PlayerPrefs.SetInt("nBomb", 1);
		PlayerPrefs.SetString("score", "900");
		// Loading the saved game and then choosing a new game should open level1 after the wait.
		Run("click LoadGameButton", "click NewGameButton", "wait 2");
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.NotEqual(saved, PlayerPrefs.GetString("jewMap"));
		Assert.Equal("0", PlayerPrefs.GetString("score"));
		Assert.Equal("700", PlayerPrefs.GetString("coin"));
		Assert.Equal(1, data.nBomb);
	}

	[Fact]
	public void UnpaidPurchaseLeavesTheCoins() {
		Start();
		data.cCoin = 300;
		// No payment completes here, so coins and the ads flag stay as they were.
		GameManager.getInstance().buy(2);
		Assert.Equal(300, data.cCoin);
		Assert.True(GameData.isAds);
		Assert.Contains("purchase failed: pack2", Output());
	}
}
