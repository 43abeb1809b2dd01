// Stand-in for 2D Toolkit's sprite, written from what src/ calls: no art, only the sprite's id or
// name and its colour.
using UnityEngine;

public class tk2dSprite : Component {
	public int spriteId;
	public string spriteName;
	public Color color = new Color (1f, 1f, 1f, 1f);

	public void SetSprite (int newSpriteId) {
		spriteId = newSpriteId;
		spriteName = null;
	}

	public void SetSprite (string name) {
		spriteName = name;
	}
}
