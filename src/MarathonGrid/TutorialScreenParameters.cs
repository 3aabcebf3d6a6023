using TELVOVIO.Engine;
using UnityEngine;

namespace MarathonGrid
{
	/// <summary>
	/// Tutorial settings loaded from Resources; Get returns null if no asset of this type is at the path.
	/// </summary>
	public class TutorialScreenParameters : BaseScriptableObject
	{
		/// <summary>
		/// The short help shown over a game; null hides the help option of the settings.
		/// </summary>
		public GameObject m_shortHelpWidget;

		/// <summary>
		/// Path relative to a Resources folder, with no file extension.
		/// </summary>
		public static string path = "DreamcatcherParameters/TutorialScreenParameters";
		public static TutorialScreenParameters Get()
		{
			return Resources.Load(path) as TutorialScreenParameters;
		}
	}
}
