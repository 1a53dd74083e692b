using UnityEngine;

/// <summary>
/// Scene script with no behaviour of its own.
/// </summary>
public class GameTip : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
