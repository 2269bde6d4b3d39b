/*
 * Bridges Android's MediaPlayer completion listener into C#: when a player finishes, its audio
 * session id is passed to Callback.
 */
namespace PelviNia.AndroidNativeAudio {
	using UnityEngine;
	using System;

	public class OnCompletionListener : AndroidJavaProxy {

		public Action<int> Callback;

		public OnCompletionListener (Action<int> callback) : base("android.media.MediaPlayer$OnCompletionListener") {
			Callback = callback;
		}

		void onCompletion (AndroidJavaObject mediaPlayer) {
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}

	}
}
