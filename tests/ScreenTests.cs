/*
 * Checks layout and effects in a running game: GUIText font sizes chosen from the screen width,
 * the bottom panel's position, and the popup, flash and sound objects spawned by a hit. It follows
 * how those objects rise, fade and hide, and the screenshot taken on the return key. The game
 * cases start from InGame, so the checks come after the count-in, with Aim and Hit making a
 * scoring strike.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ScreenTests {

	[Fact]
	public void FontSizes_FollowTheScreenWidth () {
		// Each tuple pairs a width with the expected large, small and popup sizes; the height
		// stays 1920, so only the width varies.
		foreach ((int width, int large, int small, int popup) in new [] { (320, 38, 14, 11), (600, 46, 26, 15), (1080, 52, 36, 24) }) {
			var p = InGame (() => Screen.currentResolution = new Resolution { width = width, height = 1920 });
			Assert.Equal (large, Obj ("PopUp").GetComponent<GUIText> ().fontSize);
			Assert.Equal (small, Obj ("BottomPanel").GetComponent<GUIText> ().fontSize);
			// Aiming at the block's own colour makes the hit score, which spawns the popup that is
			// measured.
			Aim (0, 0);
			p.Hit (0, 0);
			Assert.Equal (popup, Latest ("GUIPointsPopup").GetComponent<GUIText> ().fontSize);
		}
	}

	[Fact]
	public void Effects_ShakeSlideFlashPopupAndHiding () {
		var p = InGame ();
		Assert.Equal (2.19f, Obj ("BottomPanel").transform.position.y, 3);
		// Hitting a PwrUp1 placed at (4, 0) leaves no camera shake and an opaque background.
		p.Do ("place 4 0 PwrUp1").Hit (4, 0);
		Assert.False (CameraAdjuster.cameraShake);
		Assert.Equal (1f, Camera.main.backgroundColor.a);
		GameObject popup = Latest ("GUIPointsPopup"), flash = Latest ("TimebarFX"), sound = Latest ("BlockHitSFX");
		float y = popup.transform.position.y;
		// By 0.5 s the popup has risen and is partly faded; by 1.1 s the popup, flash and sound
		// are all hidden.
		p.Do ("wait 0.5");
		Assert.True (popup.transform.position.y > y);
		Assert.InRange (popup.GetComponent<GUIText> ().material.color.a, 0.1f, 0.9f);
		p.Do ("wait 0.6");
		Assert.False (popup.activeInHierarchy || flash.activeInHierarchy || sound.activeInHierarchy);
		Obj ("InvinciblePointsPopup").SetActive (true);
		// A tap leaves InvinciblePointsPopup shown; it hides within 0.3 s.
		p.Do ("tap InvinciblePointsPopup");
		Assert.True (Shown ("InvinciblePointsPopup"));
		p.Do ("wait 0.3");
		Assert.False (Shown ("InvinciblePointsPopup"));
	}

	[Fact]
	public void Screenshot_WhileReturnIsHeld () {
		// Return takes one screenshot, and holding it 0.1 s longer adds none.
		var p = new Play ().Do ("key return");
		Assert.Equal (1, Application.screenshots);
		p.Do ("wait 0.1");
		Assert.Equal (1, Application.screenshots);
	}
}
