// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation and Spine.AnimationState): nothing is animated, the state only takes the calls that set and queue animations; written for this project, not the real library.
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

		public void SetAnimation(int trackIndex, string animationName, bool loop) { }

		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay) { }
	}
}
