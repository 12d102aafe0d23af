/// <summary>
/// 音效与背景音乐。声音是美术资源，这里不播放任何声音，空名字同样忽略
/// </summary>
public static class SoundManager
{
    /// <summary>
    /// The body is empty, so the name is never read, even when null.
    /// </summary>
    public static void PlayEffect(string name)
    {
    }

    public static void PlayBackground(string name)
    {
    }
}
