/*
 * Game orientation values: Portrait is 0 and Landscape is 3.
 */
namespace TELVOVIO.Engine
{
    public enum GameOrientation
    {
        Portrait = 0,
        Landscape = 3
    }
}
