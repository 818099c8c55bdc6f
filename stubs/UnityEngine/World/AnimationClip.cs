// Stand-in for Unity's UnityEngine.AnimationClip (an asset: a length, a wrap mode and events; Unity is a host this machine lacks).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>Seconds. Read-only in Unity (it comes from the curves); the host sets it here.</summary>
		public float length;

		/// <summary>Loop starts over at the end; any other mode stops there.</summary>
		public WrapMode wrapMode;

		private List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
		}

		/// <summary>Host side, as in Unity: the event calls its method when the clip reaches its time.</summary>
		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}
}
