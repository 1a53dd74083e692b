// Stand-in for UnityEngine.UI: Text, Image, Button and Toggle, whose click lists the host's scenes fill.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
	}

	/// <summary>A click runs the listeners that the scene wired to it, as the engine's event system does.</summary>
	public class Selectable : Behaviour {
		public List<Action> onClick = new List<Action>();

		public virtual void Click() {
			foreach (Action listener in onClick.ToArray()) {
				Engine.Run(listener);
			}
		}
	}

	public class Button : Selectable {
	}

	public class Toggle : Selectable {
		public bool isOn;

		public override void Click() {
			isOn = !isOn;
			base.Click();
		}
	}
}

// The scripts name these namespaces; nothing in them is called.
namespace UnityEngine.EventSystems {
	internal static class Namespace {
	}
}

namespace UnityEngine.SceneManagement {
	internal static class Namespace {
	}
}
