// Stand-in for Unity's UnityEngine.ParticleSystem (no particles: it only knows it was played; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool playing;

		public void Play()
		{
			playing = true;
		}

		public bool isPlaying
		{
			get { return playing; }
		}
	}
}
