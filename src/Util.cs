using UnityEngine;
using System.Collections.Generic;

public class Util {
	/// <summary>
	/// The list shuffled in place with UnityEngine.Random.
	/// </summary>
	public static List<int> ListRandomInt(List<int> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
		return list;
	}
}
