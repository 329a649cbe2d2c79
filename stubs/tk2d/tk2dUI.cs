// Stand-in for 2D Toolkit's UI widgets (tk2dUITextInput, tk2dUIScrollableArea, tk2dUIScrollbar): they keep their values; the scrollbar sends its scroll message.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour {
	public tk2dTextMesh inputLabel;
	public tk2dTextMesh emptyDisplayLabel;
	public string emptyDisplayText = "";
	string text = "";

	// Setting the text shows it in the label; as in 2D Toolkit, only typing sends the change message.
	public string Text {
		get { return text; }
		set {
			text = value;
			if (inputLabel) { inputLabel.text = value; inputLabel.Commit(); }
		}
	}

	public void SetFocus() {
	}

	public GameObject SendMessageTarget;
	public string SendMessageOnTextChangeMethodName = "";

	// The keyboard (host: tap <input> type <text>): the typed text, then the change message.
	void type(string typed) {
		Text = typed;
		if (SendMessageTarget && SendMessageOnTextChangeMethodName != "") SendMessageTarget.SendMessage(SendMessageOnTextChangeMethodName);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public float ContentLength;
	public float Value;

	public void SetScrollPercentWithoutEvent(float percent) {
		Value = Mathf.Clamp01(percent);
	}
}

public class tk2dUIScrollbar : MonoBehaviour {
	public GameObject SendMessageTarget;
	public string SendMessageOnScrollMethodName = "";
	float percent;

	// As in 2D Toolkit, a new value (0..1) sends the scroll message to the target.
	public float Value {
		get { return percent; }
		set {
			value = Mathf.Clamp01(value);
			if (value == percent) return;
			percent = value;
			if (SendMessageTarget && SendMessageOnScrollMethodName != "") SendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The thumb dragged (host: tap <scrollbar> drag <0..1>).
	void drag(string v) {
		Value = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
	}
}
