using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// Plays the menu's full-screen movie, MenuParameters.moviePath, when one is set.
	/// </summary>
	public class Movie : BaseMonoBehaviour
	{
		public void PlayMovie()
		{
			MenuParameters menuParameters = MenuParameters.Get();
			if (menuParameters != null && !string.IsNullOrEmpty(menuParameters.moviePath))
				Handheld.PlayFullScreenMovie(menuParameters.moviePath);
		}
	}
}
