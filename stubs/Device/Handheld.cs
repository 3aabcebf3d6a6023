// Stand-in for the device's full-screen movie player (UnityEngine.Handheld): plays nothing.
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path)
		{
			return true;
		}
	}
}
