/*
 * Bridges Android's SoundPool load-complete listener into C#, passing only the loaded sample id to
 * Callback and dropping the status.
 */
namespace PelviNia.AndroidNativeAudio {
	using UnityEngine;
	using System;

	public class OnLoadCompleteListener : AndroidJavaProxy {

		public Action<int> Callback;

		public OnLoadCompleteListener (Action<int> callback) : base("android.media.SoundPool$OnLoadCompleteListener") {
			Callback = callback;
		}

		void onLoadComplete (AndroidJavaObject soundPool, int sampleId, int status) {
			Callback(sampleId);
		}
	}
}
