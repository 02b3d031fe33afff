/*
 * Applies an animation between lastTime and time to a skeleton, collecting events and weighting
 * the result by alpha.
 */
namespace Spine
{
	public interface Timeline
	{
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
