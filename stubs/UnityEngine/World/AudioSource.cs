// Stand-in for Unity's UnityEngine.AudioSource (no sound: it plays for its clip's length of game time; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		private bool playing;
		private float startTime;

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		/// <summary>True from Play until the clip's length has passed (always, when looping); false while inactive.</summary>
		public bool isPlaying
		{
			get
			{
				return playing && clip != null && isActiveAndEnabled
					&& (loop || Time.time - startTime < clip.length);
			}
		}
	}
}
