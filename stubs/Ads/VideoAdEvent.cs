// Stands in for the video-ads SDK's event codes (VideoAdEvent), reported to analytics as numbers;
// the game itself reports 1 when it offers free stuff.
public static class VideoAdEvent
{
	public const int EVENT_LAUNCHED = 2;
	public const int EVENT_REWARD = 3;
}
