// Stand-in for 2D Toolkit's UI widgets (tk2dUITextInput, tk2dUIScrollableArea, tk2dUIScrollbar): they keep their values.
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
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public float ContentLength;
	public float Value;

	public void SetScrollPercentWithoutEvent(float percent) {
		Value = Mathf.Clamp01(percent);
	}
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float Value;
}
