// Stand-in for Unity's UnityEngine.ParticleSystem (no particles: Play shows nothing; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
