// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation and Spine.AnimationState): nothing is animated, the state only remembers the animations set and queued per track; written for this project, not the real library.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public float timeScale = 1f;

		Spine.AnimationState state;

		public Spine.AnimationState AnimationState {
			get { return state ?? (state = new Spine.AnimationState()); }
		}
	}
}

namespace Spine
{
	public class AnimationState
	{
		public float TimeScale = 1f;

		// Current animation name per track, and the names queued after it.
		internal readonly Dictionary<int, string> current = new Dictionary<int, string>();
		internal readonly Dictionary<int, List<string>> queued = new Dictionary<int, List<string>>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			current[trackIndex] = animationName;
			queued[trackIndex] = new List<string>();
		}

		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if (!current.ContainsKey(trackIndex)) { SetAnimation(trackIndex, animationName, loop); return; }
			queued[trackIndex].Add(animationName);
		}
	}
}
