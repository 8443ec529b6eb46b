// A small working replacement for the NGUI widgets and Localization that the scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;

	// Nothing has a pixel size here.
	public void MakePixelPerfect() { }
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISlider : MonoBehaviour {
	float value;

	// A change sends OnSliderChange(value) to the slider's object, as a drag does.
	public float sliderValue {
		get { return value; }
		set {
			if (this.value == value)
				return;
			this.value = value;
			gameObject.SendMessage("OnSliderChange", value);
		}
	}
}

public class Localization {
	public static Localization instance = new Localization();
	string language;
	Dictionary<string, string> values = new Dictionary<string, string>();

	// Setting it loads that language's "key = value" lines from Resources.Load(language).
	public string currentLanguage {
		get { return language; }
		set {
			language = value;
			values.Clear();
			TextAsset file = Resources.Load(value) as TextAsset;
			if (file == null)
				return;
			foreach (string line in file.text.Split('\n')) {
				int eq = line.IndexOf('=');
				if (eq > 0)
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	public string Get(string key) {
		return values.TryGetValue(key, out string v) ? v : key;
	}
}
