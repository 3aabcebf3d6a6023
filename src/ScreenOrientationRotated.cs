/// <summary>
/// Two orientation values: Portrait is 1 and Landscape is 3.
/// </summary>
public enum ScreenOrientationRotated
{
    Portrait = 1,
    Landscape = 3
}
