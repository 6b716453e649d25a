using Spine.Unity;

public static class SkeletonAnimationExtensions
{
	public static bool HasClip(this SkeletonAnimation _anim, string _clip)
	{
		return _anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(_clip) != null;
	}

	/// <summary>
	/// The clip's length at normal speed; 0 when the skeleton lacks it.
	/// </summary>
	public static float GetTimeForClip(this SkeletonAnimation _anim, string _clip)
	{
		Spine.Animation animation = _anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(_clip);
		return animation != null ? animation.Duration : 0f;
	}
}
