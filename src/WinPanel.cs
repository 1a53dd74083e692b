using UnityEngine;

/// <summary>
/// Win popup of the level screen; nothing of it is called.
/// </summary>
public class WinPanel : MonoBehaviour {
}
