// Stand-in for the SDK's VELMENEX.EventType (the kinds of message the native side sends to CallbackManager).
namespace VELMENEX
{
	public enum EventType
	{
		Success,
		Fail,
		Show,
		Click,
		Close,
		Reward
	}
}
