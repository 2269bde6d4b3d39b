/*
 * Bridges Android's MediaPlayer prepared listener into C#, handing the prepared player's audio
 * session id to Callback.
 */
namespace PelviNia.AndroidNativeAudio {
	using UnityEngine;
	using System;

	public class OnPreparedListener : AndroidJavaProxy {

		public Action<int> Callback;

		public OnPreparedListener (Action<int> callback) : base("android.media.MediaPlayer$OnPreparedListener") {
			Callback = callback;
		}

		void onPrepared (AndroidJavaObject mediaPlayer) {
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}
	}
}
