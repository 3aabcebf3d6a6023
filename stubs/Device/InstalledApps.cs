// Stand-in for the device's installed apps (the native launch-by-package-name call): none installed unless a test adds one.
using System.Collections.Generic;

namespace Device
{
	public static class InstalledApps
	{
		/// <summary>Bundle ids of the installed apps; empty unless set.</summary>
		public static readonly List<string> Installed = new List<string>();
		/// <summary>Bundle ids of the apps launched, in order.</summary>
		public static readonly List<string> Launched = new List<string>();

		public static bool IsInstalled(string bundleId)
		{
			return Installed.Contains(bundleId);
		}

		/// <summary>Launches an installed app; false when it is not installed.</summary>
		public static bool Launch(string bundleId)
		{
			if (!IsInstalled(bundleId))
				return false;
			Launched.Add(bundleId);
			return true;
		}

		/// <summary>Clears the installed and launched apps.</summary>
		public static void Reset()
		{
			Installed.Clear();
			Launched.Clear();
		}
	}
}
