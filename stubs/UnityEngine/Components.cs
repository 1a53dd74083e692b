// Stand-in for UnityEngine's built-in components: camera, 2D box colliders, sprites, animator and sound.
using System.Linq;

namespace UnityEngine {
	/// <summary>An orthographic camera: orthographicSize is half the screen's height in world units.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

		float unitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 pixel) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (pixel.x - Screen.width / 2f) * unitsPerPixel, c.y + (pixel.y - Screen.height / 2f) * unitsPerPixel, c.z + pixel.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 c = transform.position;
			return new Vector3((point.x - c.x) / unitsPerPixel + Screen.width / 2f, (point.y - c.y) / unitsPerPixel + Screen.height / 2f, point.z - c.z);
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}

	public static class Physics2D {
		/// <summary>The first active, enabled box collider, in hierarchy order, whose box holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point) =>
			Engine.Hierarchy().SelectMany(g => g.components.OfType<BoxCollider2D>()).FirstOrDefault(b => {
				Vector3 centre = b.transform.position + (Vector3)b.offset;
				return b.enabled && System.Math.Abs(point.x - centre.x) <= b.size.x / 2 && System.Math.Abs(point.y - centre.y) <= b.size.y / 2;
			});
	}

	public class SpriteRenderer : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
		public int sortingOrder;
	}

	public class Animator : Behaviour {
		public string lastTrigger;
		public void SetTrigger(string name) => lastTrigger = name;
	}

	/// <summary>A blank placeholder: a name, no samples.</summary>
	public class AudioClip : Object {
	}

	/// <summary>The speaker is a stand-in: Play prints what is played; a blank clip ends at once unless it loops.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing;

		public bool isPlaying => playing && loop;

		public void Play() {
			playing = true;
			Debug.Log("sound: " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() => playing = false;
	}
}
