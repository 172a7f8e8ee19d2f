/// <summary>
/// 播放声音，标记男女声音
/// </summary>
public static class EVoiceID
{
	/// <summary>
	/// Male and female voices each have a single id here, 1 and 2.
	/// </summary>
	public const int Male1 = 1;
	public const int Female1 = 2;
}
