/*
 * Draws one song row in the scroller list and handles its buttons: SetInfo fills it from
 * ListSongController.GetCellView, and the row can play the song, toggle it as a favourite, or
 * count a rewarded ad toward unlocking it. songID, set in SetInfo, is the key every action passes
 * to GameStatic. When the third ad is counted, the song gets status 1, the list's scroll position
 * is saved, and the list is reloaded so row states and the notice row are rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SongUI : EnhancedScrollerCellView
{
	public MainUI mainUI;
	public Text indexTxt,songNameTxt,singerTxt;
	/// <summary>
	/// One object per star; the first N are shown for an N-star high score.
	/// </summary>
	public GameObject[] Stars;
	public TabHeader favoriteStar;
	public GameObject starContainer;
	public GameObject guildText;
	public GameObject playButton;
	public GameObject unlockButton;
	public GameObject iconLock;
	public Text numAdsRemainText;
	public Image mainBackground;
	public Image tabHeader;
	public Image tabHeader2;
	public Color[] backgroundColor;
	public Color[] headerColor;
	public string songID;

	/// <summary>
	/// Re-reads the high score for the current songID when the cell is enabled again, so the stars
	/// match even if the score changed since SetInfo.
	/// </summary>
	void OnEnable(){
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < GameStatic.getHighScoreStar(songID));
        }
	}

	public void SetInfo(string index, string songName,string singer, int star, string song_id,int numAdsRemain,bool isFavorite,bool isUnlock)
	{
		songID = song_id;
		indexTxt.text = index;
		songNameTxt.text = songName;
		singerTxt.text = singer;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < star);
        }
		favoriteStar.setActive(isFavorite);
		updateSongStatus(isUnlock,numAdsRemain);
	}

	public void Play(){
		GameStatic.ins.getMainUI().loadNewGame(songID, false);
		GameSounds.ins.playButtonClick();
	}

	/// <summary>
	/// Reads the stored state, then shows and stores the opposite: 1 to add a favourite, 0 to
	/// remove one.
	/// </summary>
	public void toggleLikeSong()
	{
		bool isLike = GameStatic.ins.isFavoriteSong(songID);
		favoriteStar.setActive(!isLike);
		GameStatic.ins.setFavoriteSong(songID, isLike ? 0 : 1);
		GameSounds.ins.playButtonClick();
		if (!isLike)
		{
			ToastManager.showToast("Add to favorite success!", false);
		}
		else
		{
			ToastManager.showToast("Remove from favorite!", false);
		}
	}

	public void viewAdsToUnlock()
	{
		// With AUTO_PLAY on, a press counts as one watched ad without showing an ad; otherwise the
		// same steps run only in the rewarded-ad success callback.
		if (GameConfig.AUTO_PLAY)
		{
			int num = GameStatic.ins.getNumberAdsOfSong(songID) + 1;
			GameStatic.ins.setNumberAdsOfSong(songID, num);
			int numAdsRemain = 3 - num;
			// Example: with 2 watched, num becomes 3 and numAdsRemain 0, so the song unlocks; with
			// 0 watched, it becomes 1 and the row shows x2.
			if (numAdsRemain <= 0)
			{
				GameStatic.ins.setSongStatus(songID, 1);
				updateSongStatus(true, numAdsRemain);
				// The scroll position is saved before loadListSong, which jumps back to it instead
				// of easing toward the first locked song.
				GameStatic.ins.currentSongIndex = GameStatic.ins.getMainUI().listSongController.scroller.StartDataIndex;
                GameStatic.ins.getMainUI().unlockSongID = songID;
				GameStatic.ins.getMainUI().checkAndShowUnlockSong();
				GameStatic.ins.getMainUI().listSongController.loadListSong(GameStatic.ins.getMainUI().listSongController.currentTab);
			}
			else
			{
				updateSongStatus(false, numAdsRemain);
			}
		}
		else
		{
			AdsManager.ins.ShowRewardedAd(() => {
				int num = GameStatic.ins.getNumberAdsOfSong(songID);
            	num++;
            	GameStatic.ins.setNumberAdsOfSong(songID, num);
            	int numAdsRemain = 3 - num;
            	if (numAdsRemain <= 0) {
              	  GameStatic.ins.setSongStatus(songID, 1);
              	  updateSongStatus(true, numAdsRemain);
              	  GameStatic.ins.currentSongIndex = GameStatic.ins.getMainUI().listSongController.scroller.StartDataIndex;
              	  GameStatic.ins.getMainUI().unlockSongID = songID;
              	  GameStatic.ins.getMainUI().checkAndShowUnlockSong();
              	  GameStatic.ins.getMainUI().listSongController.loadListSong(GameStatic.ins.getMainUI().listSongController.currentTab);
            	} else {
              	  updateSongStatus(false, numAdsRemain);
            	}}, () => {
				// The second callback runs when no ad can be shown, and the watch count is not
				// changed.
				Debug.Log("No ads avaiable now");
				ToastManager.showToast("No ads avaiable now! Please try later!", false);
			});	
		}

	}

	/// <summary>
	/// backgroundColor and headerColor need at least two entries: index 0 for the locked look and 1
	/// for the unlocked look.
	/// </summary>
	private void updateSongStatus(bool isUnlock,int numAds)
	{
		if (!isUnlock)
		{
			playButton.SetActive(false);
			unlockButton.SetActive(true);
			iconLock.SetActive(true);
			numAdsRemainText.text =  "x" + numAds;
			mainBackground.color = backgroundColor[0];
			tabHeader.color = headerColor[0];
			tabHeader2.color = headerColor[0];
			guildText.SetActive(true);
			starContainer.SetActive(false);
		}
		else
		{
			playButton.SetActive(true);
			unlockButton.SetActive(false);
			iconLock.SetActive(false);
			mainBackground.color = backgroundColor[1];
			tabHeader.color = headerColor[1];
			tabHeader2.color = headerColor[1];
			guildText.SetActive(false);
			starContainer.SetActive(true);
		}
	}
}
