using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The tally's rank text is the black text of the rank-up: the "Tally_RankUp" clip that SRC_TallyRankUp plays
		/// on it sets the label's pivot and the new rank halfway, through the label's SRC_TallyAnimRankUp.
		/// </summary>
		static Animation RankUpText(UILocalize rankLabel)
		{
			AnimationClip clip = new AnimationClip { name = "Tally_RankUp" };
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimChangePivot" });
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimUpdateRankText" });
			Animation anim = Add<Animation>(rankLabel.gameObject);
			anim.AddClip(clip, clip.name);
			return anim;
		}
	}
}
