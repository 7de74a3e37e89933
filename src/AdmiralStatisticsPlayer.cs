/*
 * Shows the player's name at once. When SocialBridge reports a connection, it also requests the
 * Play Games avatar from its image URL. The load callback only builds a sprite from the texture,
 * and Update later assigns that sprite to mAvatar once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GooglePlayGames;

public class AdmiralStatisticsPlayer : MonoBehaviour {
	[SerializeField] private Image	mAvatar;
	[SerializeField] private Text	mPlayerName;
	private Sprite	mAvatarSprite = null;
	/// <summary>
	/// Set once the sprite has been applied, so Update stops touching mAvatar on later frames.
	/// </summary>
	private bool	mAvatarSet = false;

	private void	Start() {
        var playerData = GameData.Instance.GetPlayerData();
        mPlayerName.text = playerData.PlayerName();

		if (SocialBridge.Instance.IsConnected()) {
			SA.Common.Util.Loader.LoadWebTexture(PlayGamesPlatform.Instance.GetUserImageUrl(), OnSmallPhotoLoaded);
		}
	}

	private void	Update() {
		// The sprite only appears after OnSmallPhotoLoaded has produced it. If the load never
		// returns a texture, the Image keeps its original sprite.
		if (!mAvatarSet && mAvatarSprite) {
			mAvatarSet = true;
			mAvatar.sprite = mAvatarSprite;
		}
	}

	private void	OnSmallPhotoLoaded(Texture2D texture) {
		if (texture) {
			// The sprite covers the whole texture with a centered pivot.
			mAvatarSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
