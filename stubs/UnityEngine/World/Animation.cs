// Stand-in for Unity's UnityEngine.Animation (legacy named clips with events; Unity is a host this machine lacks).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays named clips. Clips advance after each frame's Updates (Player.OnFrame); when a playing clip
	/// reaches an event's time, the event's method is called on this object through SendMessage.
	/// A clip whose wrapMode is Loop starts over at its end; any other clip stops there.
	/// </summary>
	public class Animation : Behaviour
	{
		/// <summary>The default clip: Play() plays it.</summary>
		public AnimationClip clip;

		private List<AnimationClip> clips = new List<AnimationClip>();
		private List<string> clipNames = new List<string>();

		private AnimationClip current;
		private string currentName;
		private bool playing;
		private float time;      // events in [time, next time) are due
		private int playCount;   // changes on every start and stop, so events stop firing once the clip is replaced

		static Animation()
		{
			Player.OnFrame += Tick;
		}

		/// <summary>Host side, as in Unity: adds a clip under a name for Play(name).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			int i = clipNames.IndexOf(newName);
			if (i >= 0)
			{
				clips[i] = clip;
			}
			else
			{
				clips.Add(clip);
				clipNames.Add(newName);
			}
		}

		/// <summary>Plays the default clip; a clip that is already playing goes on (no rewind), as in Unity.</summary>
		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			int i = clips.IndexOf(clip);
			return Start(clip, i >= 0 ? clipNames[i] : clip.name);
		}

		/// <summary>Plays the named clip; a clip that is already playing goes on (no rewind), as in Unity.</summary>
		public bool Play(string animation)
		{
			int i = clipNames.IndexOf(animation);
			if (i < 0)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return Start(clips[i], animation);
		}

		private bool Start(AnimationClip c, string name)
		{
			if (playing && current == c && currentName == name)
			{
				return true;
			}
			current = c;
			currentName = name;
			playing = true;
			time = 0f;
			playCount++;
			return true;
		}

		private static void Tick()
		{
			foreach (Animation a in Object.FindObjectsOfType<Animation>())
			{
				if (a != null && a.isActiveAndEnabled)
				{
					a.Advance(Time.deltaTime);
				}
			}
		}

		private void Advance(float dt)
		{
			if (!playing || current == null)
			{
				return;
			}
			AnimationClip c = current;
			float length = c.length;
			float to = time + dt;
			List<AnimationEvent> due = new List<AnimationEvent>();
			if (c.wrapMode == WrapMode.Loop && length > 0f)
			{
				while (to >= length)
				{
					Collect(c, time, length, true, due);
					time = 0f;
					to -= length;
				}
				Collect(c, time, to, false, due);
				time = to;
			}
			else if (to >= length)
			{
				Collect(c, time, float.MaxValue, true, due);
				playing = false;
				current = null;
				currentName = null;
				time = 0f;
				playCount++;   // a Play from an event of this clip starts afresh
			}
			else
			{
				Collect(c, time, to, false, due);
				time = to;
			}

			int session = playCount;
			foreach (AnimationEvent e in due)
			{
				if (this == null || playCount != session)
				{
					break;
				}
				gameObject.SendMessage(e.functionName);
			}
		}

		private static void Collect(AnimationClip c, float from, float to, bool includeEnd, List<AnimationEvent> due)
		{
			foreach (AnimationEvent e in c.events)
			{
				if (e.time >= from && (e.time < to || (includeEnd && e.time <= to)))
				{
					due.Add(e);
				}
			}
		}
	}
}
