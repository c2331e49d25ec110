/*
 * Renders text as sprites: Init loads glyph sprites keyed by the first character of each name, and
 * GetImage lays the glyphs left to right under a new parent, then shifts that parent for
 * alignment.
 */
using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
public class FontSprite {
	public enum eFontSpriteAlignment {
		FSA_CENTER = 0, FSA_LEFT = 1, FSA_RIGHT = 2
	}
	private Dictionary<char, Sprite> m_Sprites = new Dictionary<char, Sprite>();

	public FontSprite() {
	}

	public void Init(string name) {
		Sprite[] sprites = UnityEngine.Resources.LoadAll<Sprite> ("FontSprite/" + name);
		for (int i = 0; i < sprites.Length; i++) {
			// The first sprite found for a character wins, and a sprite with an empty name throws.
			char c = sprites [i].name [0];
			if (m_Sprites.ContainsKey (c))
				continue;
			m_Sprites.Add (c, sprites [i]);
		}
	}

	public GameObject GetImage(string text, eFontSpriteAlignment alignment = eFontSpriteAlignment.FSA_CENTER) {
		GameObject obj = new GameObject();
		Vector3 pos = new Vector3 ();
		for (int i = 0; i < text.Length; i++) {
			char c = text [i];
			// Periods use the comma glyph, and unknown characters are skipped without advancing.
			if (c == '.')
				c = ',';
			if (!m_Sprites.ContainsKey (c))
				continue;
			GameObject objChild = new GameObject();
			SpriteRenderer spriteRenderer = objChild.AddComponent<SpriteRenderer> ();
			spriteRenderer.sprite = m_Sprites [c];
			spriteRenderer.transform.SetParent (obj.transform, false);
			// Glyph widths 1 and 0.5 give centres at 0.5 and 1.25 and a total width of 1.5.
			spriteRenderer.transform.position = new Vector3(pos.x + spriteRenderer.bounds.size.x/2, 0, 0);
			pos.x += spriteRenderer.bounds.size.x;

		}
		switch (alignment) {
			case eFontSpriteAlignment.FSA_CENTER:
				// Centre alignment shifts that example to -0.75, while left alignment keeps the
				// parent at the origin.
				obj.transform.position = new Vector3 (-pos.x / 2, 0, 0);
				break;
			case eFontSpriteAlignment.FSA_RIGHT:
				obj.transform.position = new Vector3 (-pos.x, 0, 0);
				break;
		}
		return obj;
	}
}
