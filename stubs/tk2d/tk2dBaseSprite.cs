// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): they keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	static List<string> spriteNames = new List<string>();
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	// One sprite collection for all: a name gets the next free id the first time it is asked for.
	public int GetSpriteIdByName(string name) {
		if (!spriteNames.Contains(name)) spriteNames.Add(name);
		return spriteNames.IndexOf(name);
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}
