using MarathonGrid;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// Shows the short help widget of TutorialScreenParameters over a game, and takes it away when
	/// the game is left.
	/// </summary>
	public static class TutorialScreenActions
	{
		private static GameObject s_tutorial;

		public static void ShowTutorial()
		{
			if (s_tutorial != null)
				return;
			TutorialScreenParameters parameters = TutorialScreenParameters.Get();
			if (parameters != null && parameters.m_shortHelpWidget != null)
				s_tutorial = UnifiedUIRootTools.AddChild(parameters.m_shortHelpWidget);
		}

		public static void DisableTutorial()
		{
			if (s_tutorial != null)
				Object.Destroy(s_tutorial);
			s_tutorial = null;
		}
	}
}
