// Stand-in for the device's full-screen movie player (UnityEngine.Handheld): records each movie asked for, plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Handheld
	{
		/// <summary>Paths of the movies played, in order.</summary>
		public static readonly List<string> PlayedMovies = new List<string>();

		public static bool PlayFullScreenMovie(string path)
		{
			PlayedMovies.Add(path);
			return true;
		}
	}
}
