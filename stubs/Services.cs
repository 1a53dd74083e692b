// Stand-in for the ad service (Polymer.PolyBaseApi) and the app store's billing: no network, no money.
using System;
using UnityEngine;

namespace Polymer {
	public static class PolyBaseApi {
		/// <summary>True unless a test sets it false.</summary>
		public static bool rewardReady = true;
		/// <summary>Told of each finished reward video; the game's start registers it.</summary>
		public static Action<string> onRewardFinished;

		public static bool isRewardReady() => rewardReady;

		public static void showRewardAd(string placement) {
			Debug.Log("ad: reward video " + placement + " shown");
			onRewardFinished?.Invoke(placement);
		}

		public static void showIntersitialAd(string placement) => Debug.Log("ad: interstitial " + placement + " shown");
	}
}

namespace Billing {
	/// <summary>Every purchase answers unpaid; only a test's own call may make it answer paid.</summary>
	public static class AppStore {
		public static bool answersPaid;

		public static bool Purchase(string productId) {
			Debug.Log("store: " + productId + (answersPaid ? " paid" : " not paid"));
			return answersPaid;
		}
	}
}
