// Stand-in for Unity's UI and audio mixer: the UI parts only show whether they are on and what
// they say; the mixer keeps its named values.
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
	public class Image : Behaviour { }
	public class Button : Behaviour { }
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
		Dictionary<string, float> values = new Dictionary<string, float> ();
		public bool SetFloat (string name, float value) {
			values[name] = value;
			return true;
		}
		public bool GetFloat (string name, out float value) => values.TryGetValue (name, out value);
	}

	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer;
	}
}
