using UnityEngine;

/// <summary>
/// On "music": plays clips on its own AudioSources.
/// </summary>
public class musicScript : MonoBehaviour {

	/// <summary>
	/// Plays the clip on a source that is not playing, adding one when all are busy; no clip, no
	/// source.
	/// </summary>
	public AudioSource PlayAudioClip(AudioClip clip, bool loop) {
		if (clip == null) {
			return null;
		}
		AudioSource source = null;
		foreach (AudioSource item in GetComponents<AudioSource>()) {
			if (!item.isPlaying) {
				source = item;
				break;
			}
		}
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.loop = loop;
		source.Play();
		return source;
	}
}
