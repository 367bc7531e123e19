// Stand-in for the reward-video result that AdMob reports (used by JaltaBexAdManager's stand-in); data is a JaltaBexRewardVideoState.
namespace JaltaBex.Platform
{
	public enum JaltaBexRewardVideoState
	{
		COMPLETE,
		LEFT,
		ERROR
	}

	public class JaltaBexRewardVideoEvent : JaltaBexEvent
	{
		public JaltaBexRewardVideoEvent() : base("reward_video") {
		}
	}
}
