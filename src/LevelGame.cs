/*
 * fadeOver takes the number between "(" and ")" in cLvName and stores it minus one as cLevel, e.g.
 * "Level (3)" gives 2.
 */
using UnityEngine;

public class LevelGame : MonoBehaviour {

	public GameObject madLevelRoot;
	
	string cLvName=string.Empty;
	// Use this for initialization
	void Start () {
	}

	public void fadeOver() {
		GameData.getInstance().cLevel=int.Parse(cLvName.Split(new[]{"("},System.StringSplitOptions.None)[1].Split(new[]{")"},System.StringSplitOptions.None)[0])-1;
	}
}
