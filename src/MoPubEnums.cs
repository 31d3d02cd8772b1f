/// <summary>
/// Screen anchor positions and fixed banner sizes for ads, named width by height.
/// </summary>
public enum MoPubAdPosition
{
    TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
}

public enum MoPubBannerType
{
    Size320x50,
    Size300x250,
    Size728x90,
    Size160x600
}
