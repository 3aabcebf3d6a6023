using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The avatar button of the menu: shows the account's avatar, or the default one when it has none.
	/// </summary>
	public class ProfileAvatar : BaseMonoBehaviour
	{
		public UISprite avatarSprite;
		public string defaultAvatar = "avatar_default";

		public void SetAvatar(string _avatar)
		{
			if (avatarSprite == null)
				avatarSprite = GetComponentInChildren<UISprite>();
			avatarSprite.spriteName = string.IsNullOrEmpty(_avatar) ? defaultAvatar : _avatar;
		}
	}
}
