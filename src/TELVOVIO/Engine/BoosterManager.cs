using System.Collections.Generic;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The booster types picked in the menu's shop, kept for the game scene.
	/// </summary>
	public class BoosterManager : Singleton<BoosterManager>
	{
		private readonly List<string> m_selected = new List<string>();

		public bool IsSelected(string _type)
		{
			return m_selected.Contains(_type);
		}

		public void Select(string _type)
		{
			if (!m_selected.Contains(_type))
				m_selected.Add(_type);
		}

		public void Deselect(string _type)
		{
			m_selected.Remove(_type);
		}

		public void Clear()
		{
			m_selected.Clear();
		}
	}
}
