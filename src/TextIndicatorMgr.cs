/*
 * Shows floating text: each font's FontSprite is built and initialised on first use and then
 * cached. The text image is parented here, offset by position, scaled, tweened by move over
 * moveTime and destroyed after lifeTime.
 */
using System.Collections.Generic;
using DG.Tweening;
using GFramework;
using UnityEngine;

public class TextIndicatorMgr : SingletonMono<TextIndicatorMgr> {
	Dictionary<string, FontSprite> mFonts = new Dictionary<string, FontSprite>();

	public void AddTextIndicator(string font, string text, float lifeTime, float moveTime, Vector3 position, Vector3 move, float scale) {
		if (!mFonts.ContainsKey(font)) {
			mFonts[font] = new FontSprite();
			mFonts[font].Init(font);
		}
		GameObject obj = mFonts[font].GetImage(text);
		obj.name = text;
		obj.transform.SetParent(transform);
		obj.transform.position += position;
		obj.transform.localScale = Vector3.one * scale;
		obj.transform.DOMove(obj.transform.position + move, moveTime);
		Destroy(obj, lifeTime);
	}
}
