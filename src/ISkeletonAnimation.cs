/*
 * Contract for skeleton components: a Skeleton, LateUpdate, and three bone-update events that
 * receive the SkeletonRenderer.
 */
using Spine;

public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation {
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();

	Skeleton Skeleton { get; }
}
