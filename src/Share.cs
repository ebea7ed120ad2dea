/*
 * Opens the Android share sheet with a text message that contains the current GUIScore.score.
 * OnMouseDown logs an analytics event with the launch count and then calls ShareNative, which
 * builds an ACTION_SEND intent through the JNI wrappers and starts it from Unity's current
 * activity. ShareScreenshot builds a similar intent as a coroutine, after the frame has finished
 * rendering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.impl;
using UnityEngine;


public class Share : MonoBehaviour {


	public void OnMouseDown()
	{
		var key = "Share_LVL_Pressed";

		var value = new Dictionary<string, object> () {
			{ "launchCount", UniversalVariables.launchCount}
		};

		Analytics.CustomEvent (key, value);
		ShareNative ();
	}

	public void ShareNative()
	{
		// The class wrapper is used for static fields and createChooser, and the object wrapper is
		// the intent instance that gets filled in.
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		// Intent setters return the intent itself, so each call is typed to return
		// AndroidJavaObject.
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "BLOCK BLAZE HIGH SCORE");
		// The score is concatenated at call time, so the text always carries the latest
		// GUIScore.score.
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "I just got a score of "+GUIScore.score+" in Block Blaze! Can you beat it?!"+
			"\nBlock Blaze on Google Play: https://play.google.com/store/apps/details?id=com.heroes.blockblaze");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "BLOCK BLAZE HIGH SCORE");
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		// Wrapping the intent in a chooser makes Android show the app picker with this title.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "WANT TO SHARE YOUR SCORE?");
		// Unity's current activity is needed as the context that starts the share activity.
		currentActivity.Call ("startActivity", jChooser);

	}

	public IEnumerator ShareScreenshot()
	{
		// Waiting for the end of the frame lets rendering finish before the intent is built.
		yield return new WaitForEndOfFrame ();

		// The block is skipped in the editor, so no Java calls are made there.
		if (!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "BLOCK BLAZE HIGH SCORE");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "I just got a score of "+GUIScore.score+" in Block Blaze (https://goo.gl/520WWM)! Can you beat it?!");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "BLOCK BLAZE HIGH SCORE");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "WANT TO SHARE YOUR SCORE?");
			currentActivity.Call ("startActivity", jChooser);
		}


	}
}
