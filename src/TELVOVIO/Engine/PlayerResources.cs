using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The player's resources in the menu; opens the crystal infos popup (Resources "CrystalInfosPopup").
	/// </summary>
	public class PlayerResources : Singleton<PlayerResources>
	{
		public static string crystalInfosPopupPath = "CrystalInfosPopup";

		public void OpenCrystalInfos()
		{
			if (OfflineModeManager.IsTraining())
				return; // Jads don't exist on training.
			GameObject prefab = Resources.Load(crystalInfosPopupPath) as GameObject;
			PopUpTools.CreateDialogBox(string.Empty, string.Empty, null, null, null, string.Empty, true, prefab);
		}
	}
}
