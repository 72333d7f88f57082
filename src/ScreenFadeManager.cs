/*
 * Fades a full-screen overlay of a color in or out over a time in seconds of frames (unscaled, so
 * it also runs while the game is paused), then calls the callback once. A fade-out replaces a
 * running fade-in; any other request made while a fade is running is ignored, so a caller that asks
 * every frame is answered once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面フェード
/// </summary>
public class ScreenFadeManager : Cross.SingletonDontDestroy<ScreenFadeManager> {

	[SerializeField] private Image overlay;

	private float fadeTime;
	private float timer;
	private bool fadeOut;
	private Action callback;

	/// <summary>
	/// フェードイン（覆いが消える）
	/// </summary>
	public void FadeIn(float time, Color color, Action action) {
		Fade(time, color, false, action);
	}

	/// <summary>
	/// フェードアウト（覆いが出る）
	/// </summary>
	public void FadeOut(float time, Color color, Action action) {
		Fade(time, color, true, action);
	}

	private void Fade(float time, Color color, bool outFlg, Action action) {
		if (callback != null && (fadeOut || !outFlg)) {
			return;
		}
		fadeTime = time;
		timer = 0;
		fadeOut = outFlg;
		callback = action ?? (() => { });
		overlay.color = new Color(color.r, color.g, color.b, outFlg ? 0 : 1);
		overlay.gameObject.SetActive(true);
	}

	void Update() {
		if (callback == null) {
			return;
		}
		timer += Time.unscaledDeltaTime;
		float rate = Mathf.Clamp01(fadeTime > 0 ? timer / fadeTime : 1);
		Color c = overlay.color;
		overlay.color = new Color(c.r, c.g, c.b, fadeOut ? rate : 1 - rate);
		if (rate >= 1) {
			overlay.gameObject.SetActive(fadeOut);
			Action action = callback;
			callback = null;
			action();
		}
	}
}
