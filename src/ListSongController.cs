/*
 * Feeds an EnhancedScroller with song rows, either every song in songData or only the favourites,
 * and keeps an optional vertical slider in step with the scroll position. Song ids sit in a static
 * array that UpdateNewSongData turns into songData entries through LevelData. loadListSong
 * rebuilds listSongs, possibly inserting one notice row, and reloads the scroller. The scroller
 * then calls back GetNumberOfCells, GetCellViewSize and GetCellView through the delegate
 * interface. The list position is kept across visits in GameStatic.ins.currentSongIndex: OnDisable
 * and SongUI write it, and loadListSong and reloadData read it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Holds one song's display data and id; [Serializable] lets Unity serialize these public fields
/// wherever a Song is held in a serialized field. GetCellView reads unlock only to zero the ads
/// count, while the row's lock display comes from GameStatic instead.
/// </summary>
[Serializable]
public class Song{
    public string songName;
    public string singer;
    public string id;
    public bool unlock;

    /// <summary>
    /// Leaves every field at its default: null strings and unlock false.
    /// </summary>
    public Song(){
    }

    public Song(string id, string songName, string singer, bool unlock = false){
        this.id = id;
        this.songName = songName;
        this.singer = singer;
        this.unlock = unlock;
    }
}

public class ListSongController : MonoBehaviour, IEnhancedScrollerDelegate {
	/// <summary>
	/// Tab codes kept in currentTab; loadListSong adds no rows for any other value, so the list
	/// comes out empty.
	/// </summary>
	public const int ALL_SONGS = 1;
	public const int FAVOURITE_SONGS = 2;

	/// <summary>
	/// Master order of song ids, which UpdateNewSongData follows and RandomListSong shuffles a copy
	/// of. Some ids appear more than once.
	/// </summary>
	public static string[] listSongIds = new string[]{
		"alan-walker_faded","alan-walker_alone","alan-walker_sing-me-to-sleep","alan-walker_the-spectre","alan-walker_all-falls-down","alan-walker_tired","alan-walker_routine",
		"ariana-grande_the-way","ariana-grande_one-last-time","ariana-grande_almost-is-never-enough","ariana-grande_problem","ariana-grande_break-free","ariana-grande_love-me-harder","ariana-grande_baby-i","ariana-grande_focus","ariana-grande_dangerous-woman","ariana-grande_winter-things","ariana-grande_into-you","ariana-grande_let-me-love-you","ariana-grande_moonlight","ariana-grande_beauty-and-the-beast","ariana-grande_side-to-side","ariana-grande_best-mistake",
		"adele_someone-like-you","adele_rolling-in-the-deep","adele_set-fire-to-the-rain","adele_turning-tables","adele_skyfall","adele_make-you-feel-my-love","adele_hometown-glory","adele_hello","adele_one-and-only","adele_rumor-has-it","adele_when-we-were-young","adele_all-i-ask","adele_water-under-the-bridge","adele_remedy","adele_love-in-the-dark","adele_send-my-love",
		"britney-spears_criminal","britney-spears_ooh-la-la","britney-spears_everytime","britney-spears_till-the-world-ends","britney-spears_hold-it-against-me","britney-spears_work-bitch","britney-spears_pretty-girls","britney-spears_slumber-party","britney-spears_make-me",
		"bruno-mars_24k-magic","bruno-mars_count-on-me","bruno-mars_finesse","bruno-mars_grenade","bruno-mars_it-will-rain","bruno-mars_just-the-way-you-are","bruno-mars_locked-out-of-heaven","bruno-mars_marry-you","bruno-mars_thats-what-i-like","bruno-mars_the-lazy-song","bruno-mars_treasure","bruno-mars_versace-on-the-floor","bruno-mars_when-i-was-your-man",
		"bts_dna","bts_mic-drop",
		"charlie-puth_one-call-away","charlie-puth_we-dont-talk-anymore","charlie-puth_attention","charlie-puth_how-long","charlie-puth_if-you-leave-me-now","charlie-puth_change",
		"coco_la-llorona","miguel_remember-me","coco_un-poco-loco","despacito",
		"drake_gods-plan","drake_fake-love","drake_hold-on-were-going-home","drake_hotline-bling","drake_one-dance","drake_passionfruit","drake_signs","drake_take-care",
		"demi-lovato_skyscraper","demi-lovato_give-your-heart-a-break","demi-lovato_let-it-go","demi-lovato_heart-attack","demi-lovato_fix-a-heart","demi-lovato_warrior","demi-lovato_angels-among-us","demi-lovato_made-in-the-usa","demi-lovato_neon-lights","demi-lovato_really-dont-care","demi-lovato_cool-for-the-summer","demi-lovato_confident","demi-lovato_stone-cold","demi-lovato_sorry-not-sorry",
		"ed-sheeran_perfect","ed-sheeran_shape-of-you","ed-sheeran_thinking-out-loud","ed-sheeran_photograph","ed-sheeran_afire-love","ed-sheeran_all-of-the-stars","ed-sheeran_bloodstream","ed-sheeran_castle-on-the-hill","ed-sheeran_dont","ed-sheeran_galway-girl","ed-sheeran_give-me-love","ed-sheeran_hands-of-gold","ed-sheeran_happier","ed-sheeran_how-would-you-feel","ed-sheeran_i-see-fire","ed-sheeran_kiss-me","ed-sheeran_lego-house","ed-sheeran_one","ed-sheeran_save-myself","ed-sheeran_sing","ed-sheeran_small-bump","ed-sheeran_supermarket-flowers","ed-sheeran_the-a-team","ed-sheeran_the-simpsons-cameo","ed-sheeran_touch-and-go",
		"fifth-harmony_worth-it","fifth-harmony_im-in-love-with-a-monster","fifth-harmony_work-from-home","fifth-harmony_write-on-me",
		"harry-styles_dont-let-me-go","harry-styles_sign-of-the-times","harry-styles_sweet-creature",
		"katy-perry_part-of-me","katy-perry_the-one-that-got-away","katy-perry_california-gurls","katy-perry_firework","katy-perry_et","katy-perry_last-friday-night","katy-perry_wide-awake","katy-perry_roar","katy-perry_dark-horse","katy-perry_birthday","katy-perry_unconditionally","katy-perry_circle-the-drain","katy-perry_walking-on-air","katy-perry_rise","katy-perry_chained-to-the-rhythm","katy-perry_bon-appetit","katy-perry_witness",
		"jason-derulo_colors",
		"knaan_wavin-flag","shakira_dare","shakira_waka-waka-this-time-for-africa",
		"justin-bieber_all-around-the-world","justin-bieber_all-that-matters","justin-bieber_as-long-as-you-love-me","justin-bieber_baby","justin-bieber_beauty-and-a-beat","justin-bieber_boyfriend","justin-bieber_company","justin-bieber_die-in-your-arms","justin-bieber_fa-la-la","justin-bieber_friends","justin-bieber_heartbreaker","justin-bieber_ill-show-you","justin-bieber_love-me-like-you-do","justin-bieber_love-yourself","justin-bieber_mistletoe","justin-bieber_never-say-never","justin-bieber_nothing-like-us","justin-bieber_pray","justin-bieber_purpose","justin-bieber_she-dont-like-the-lights","justin-bieber_sorry","justin-bieber_that-should-be-me","justin-bieber_the-christmas-song","justin-bieber_the-feeling","justin-bieber_what-do-you-mean",
		"justin-timberlake_mirrors","justin-timberlake_suit-tie","justin-timberlake_not-a-bad-thing","justin-timberlake_cry-me-a-river","justin-timberlake_take-back-the-night","justin-timberlake_what-goes-around-comes-around","justin-timberlake_cant-stop-the-feeling","justin-timberlake_say-something","justin-timberlake_filthy","justin-timberlake_supplies",
		"lady-gaga_poker-face","lady-gaga_born-this-way","lady-gaga_you-and-i","lady-gaga_alejandro","lady-gaga_paparazzi","lady-gaga_the-edge-of-glory","lady-gaga_telephone","lady-gaga_bad-romance","lady-gaga_judas","lady-gaga_marry-the-night","lady-gaga_applause","lady-gaga_do-what-u-want","lady-gaga_guy","lady-gaga_til-it-happens-to-you","lady-gaga_million-reasons","lady-gaga_perfect-illusion","lady-gaga_joanne","lady-gaga_the-cure","lady-gaga_angel-down",
		"martin-garrix-bebe-rexha_in-the-name-of-love","martin-garrix_scared-to-be-lonely","martin-garrix_so-far-away","martin-garrix_there-for-you",
		"michael-jackson_hold-my-hand","michael-jackson_we-are-the-world","michael-jackson_billie-jean","michael-jackson_man-in-the-mirror","michael-jackson_love-never-felt-so-good","michael-jackson_earth-song","michael-jackson_the-lady-in-my-life","michael-jackson_you-are-not-alone","michael-jackson_heal-the-world","michael-jackson_thriller","michael-jackson_bad",
		"niall-horan_this-town","niall-horan_slow-hands","niall-horan_too-much-to-ask","niall-horan_on-the-loose",
		"nicki-minaj_starships","nicki-minaj_super-bass","nicki-minaj_fly","nicki-minaj_right-by-my-side",
		"one-direction_what-makes-you-beautiful","one-direction_one-thing","one-direction_forever-young","one-direction_they-dont-know-about-us","one-direction_little-things","one-direction_i-want","one-direction_more-than-this","one-direction_live-while-were-young","one-direction_moments","one-direction_kiss-you","one-direction_best-song-ever","one-direction_gotta-be-you","one-direction_story-of-my-life","one-direction_one-way-or-another","one-direction_you-and-i","one-direction_over-again","one-direction_up-all-night","one-direction_na-na-na","one-direction_steal-my-girl","one-direction_night-changes","one-direction_drag-me-down","one-direction_18","one-direction_fireproof","one-direction_midnight-memories","one-direction_perfect","one-direction_if-i-could-fly","one-direction_history","one-direction_love-you-goodbye","one-direction_infinity","one-direction_end-of-the-day","one-direction_i-want-to-write-you-a-song",
		"selena-gomez-the-scene_a-year-without-rain","selena-gomez_who-says","selena-gomez_love-you-like-a-love-song","selena-gomez_come-get-it","selena-gomez_slow-down","selena-gomez_the-heart-wants-what-it-wants","selena-gomez_same-old-love","selena-gomez_good-for-you","selena-gomez_hands-to-myself","selena-gomez_me-the-rhythm","selena-gomez_wolves","selena-gomez_kill-em-with-kindness","selena-gomez_bad-liar","selena-gomez_fetish","selena-gomez_only-you",
		"shawn-mendes_stitches","shawn-mendes_life-of-the-party","shawn-mendes_believe","shawn-mendes_treat-you-better","shawn-mendes_mercy","shawn-mendes_theres-nothing-holdin-me-back","shawn-mendes_in-my-blood","shawn-mendes_lost-in-japan","shawn-mendes_like-this","shawn-mendes_understand","shawn-mendes_dont-be-a-fool","shawn-mendes_ruin","shawn-mendes_three-empty-words",
		"shakira_waka-waka-this-time-for-africa","shakira_dare","shakira_cant-remember-to-forget-you","shakira_empire","shakira_whenever-wherever","shakira_try-everything","shakira_bicicleta","shakira_me-enamore","shakira_chantaje","shakira_deja-vu",
		"taylor-swift_you-belong-with-me","taylor-swift_22","taylor-swift_all-too-well","taylor-swift_back-to-december","taylor-swift_bad-blood","taylor-swift_begin-again","taylor-swift_blank-space","taylor-swift_call-it-what-you-want","taylor-swift_enchanted","taylor-swift_everything-has-changed","taylor-swift_eyes-open","taylor-swift_fearless","taylor-swift_getaway-car","taylor-swift_gorgeous","taylor-swift_i-knew-you-were-trouble","taylor-swift_last-christmas","taylor-swift_look-what-you-made-me-do","taylor-swift_love-story","taylor-swift_mean","taylor-swift_mine","taylor-swift_new-years-day","taylor-swift_ours","taylor-swift_out-of-the-woods","taylor-swift_ready-for-it","taylor-swift_red","taylor-swift_sad-beautiful-tragic","taylor-swift_safe-sound","taylor-swift_shake-it-off","taylor-swift_sparks-fly","taylor-swift_speak-now","taylor-swift_state-of-grace","taylor-swift_style","taylor-swift_sweeter-than-fiction","taylor-swift_teardrops-on-my-guitar","taylor-swift_the-story-of-us","taylor-swift_the-way-i-loved-you","taylor-swift_we-are-never-ever-getting-back-together","taylor-swift_white-horse","taylor-swift_wildest-dreams",
		"zayn_i-dont-wanna-live-forever",
		"the-greatest-showman_never-enough","the-greatest-showman_a-million-dreams","the-greatest-showman_from-now-on","the-greatest-showman_rewrite-the-stars","the-greatest-showman_the-greatest-show","the-greatest-showman_this-is-me","the-greatest-showman_tightrope",
		"the-weeknd_earned-it","the-weeknd_cant-feel-my-face","the-weeknd_the-hills","the-weeknd_tell-your-friends","the-weeknd_in-the-night","the-weeknd_starboy","the-weeknd_i-feel-it-coming","the-weeknd_party-monster","the-weeknd_pray-for-me","the-weeknd_call-out-my-name","the-weeknd_sidewalks",
		"rihanna_unfaithful","rihanna_california-king-bed","rihanna_we-found-love","rihanna_diamonds","rihanna_stay","rihanna_love-the-way-you-lie-part-2","rihanna_only-girl","rihanna_umbrella","rihanna_you-da-one","rihanna_whats-my-name","rihanna_where-have-you-been","rihanna_what-now","rihanna_four-five-seconds","rihanna_rude-boy","rihanna_work","rihanna_american-oxygen","rihanna_close-to-you","rihanna_kiss-it-better","rihanna_nothing-is-promised","rihanna_love-on-the-brain","rihanna_sledgehammer",
		"zayn_i-wont-mind","zayn_pillowtalk","zayn_its-you","zayn_like-i-would","zayn_dusk-till-dawn","zayn_fool-for-you","zayn_i-dont-wanna-live-forever","zayn_let-me","zayn_still-got-time",
		"wolfgang-amadeus-mozart_twinkle-twinkle-little-star",
		"johann-pachelbel_pachelbels-canon",
		"ludwig-van-beethoven_fur-elise","ludwig-van-beethoven_moonlight-sonata-3rd-movement","ludwig-van-beethoven_moonlight-sonata","ludwig-van-beethoven_ode-to-joy","ludwig-van-beethoven_symphony-no-5",
		"wolfgang-amadeus-mozart_eine-kleine-nachtmusik","wolfgang-amadeus-mozart_sonata-no16-k545-1st-movement","wolfgang-amadeus-mozart_sonata-no16-k545-2nd-movement","wolfgang-amadeus-mozart_turkish-march",
		"alan-silvestri_infinity-war","alan-silvestri_porch","alan-silvestri_the-avengers",
		"avengers_infinity-war-trailer","avengers_infinity-war-trailer-2","avengers_infinity-war","avengers_the-marvel-bunch",
		"tokyo-ghoul_unravel","tokyo-ghoul_glassy-sky","tokyo-ghoul_kisetsu-wa-tsugitsugi-shindeiku","tokyo-ghoul_asphyxia","tokyo-ghoul_half"
	};

	/// <summary>
	/// Static field initializers run in textual order, so listSongIds must stay declared above this
	/// line or it would still be null here.
	/// </summary>
	public static string[] listSongIdsDefaultUnlock = new string[]{listSongIds[0],listSongIds[1],listSongIds[2]};

	public EnhancedScroller scroller;
	/// <summary>
	/// songPrefab draws a song row; textNoticeSongPrefab draws the single notice row that
	/// loadListSong may insert, recognised in GetCellView by the id text_notice.
	/// </summary>
	public SongUI songPrefab,textNoticeSongPrefab;
	/// <summary>
	/// Optional; when null, neither scroll listener touches it.
	/// </summary>
	public Slider verticalSlider;

	/// <summary>
	/// When left unset in the inspector, Start and loadListSong fall back to
	/// GameStatic.ins.songData.
	/// </summary>
	public SongData songData;
	/// <summary>
	/// Data index of the notice row, with 9999 meaning there is none, which holds as long as
	/// listSongs has fewer than 9999 rows.
	/// </summary>
	private int noticeIndex = 9999;

	public int currentTab;
	/// <summary>
	/// Rows handed to the scroller; a row's position here is its data index, the notice row
	/// included.
	/// </summary>
	public List<Song> listSongs = new List<Song>();

	private int lastDataIndex;

	/// <summary>
	/// songData is resolved before the one-time setup reads it, and the scroll listeners are
	/// attached last.
	/// </summary>
	void Start () {
        if (songData == null) {
            songData = GameStatic.ins.songData;
        }
        // In the editor with AUTO_PLAY on, this only logs a shuffled id list; listSongs is not
        // changed.
        if (Application.isEditor && GameConfig.AUTO_PLAY) {
			RandomListSong();
		}
		
		if(songData==null){
			songData = GameStatic.ins.songData;
		}
		// Guarded by isSetupStatusListSong(6), and setupStatusListSong(6) is recorded before the
		// work. The loop sets status 1 for every song in songData, the same status SongUI writes
		// once a song's ads are done, and then loads the all-songs tab.
		if (songData != null && !GameStatic.ins.isSetupStatusListSong (6)) {
			Debug.Log("Song Data Update Now from version : " + PlayerPrefs.GetInt ("setup_song_data_version", 0) + " to version " + 6);
			GameStatic.ins.setupStatusListSong (6);
			if (songData == null) {
				Debug.LogError ("Song Data is null");
			} else {
				for (int i = 0; i < songData.listSong.Count; i++) {
					GameStatic.ins.setSongStatus (songData.listSong [i].id, 1);
				}
				Debug.Log ("Set up song data success, num song " + songData.listSong.Count + " -- Unlock all song");
				loadListSong (ALL_SONGS,true);
			}
		} 
		
        // Scroll to slider here and slider to scroll just below, so dragging either one moves the
        // other.
        scroller.GetScrollRect().onValueChanged.AddListener(OnScrollRect);
        if(verticalSlider!=null)verticalSlider.onValueChanged.AddListener(OnVerticalSlide);
    }

	/// <summary>
	/// Saves the first visible data index so a later loadListSong or reloadData can jump back near
	/// it; this index counts the notice row when one is shown.
	/// </summary>
	void OnDisable(){
		GameStatic.ins.currentSongIndex = scroller.StartDataIndex;
	}

	/// <summary>
	/// Rebuilds songData from listSongIds in array order, reading name and singer from a LevelData
	/// built for each id. An id that appears twice in the array is added once, at its first place.
	/// </summary>
	public static void UpdateNewSongData(ref SongData songData){
		songData.ClearData();

		for(int i = 0; i < listSongIds.Length; i ++){ 
		    // IndexOf returns the first match, so an id at positions 3 and 10 is added at i = 3
		    // and skipped at i = 10, where IndexOf gives 3.
		    if (System.Array.IndexOf (listSongIds, listSongIds [i]) < i) continue;
		    Debug.Log ("Load song " + listSongIds [i]);
		    LevelData levelData = new LevelData (listSongIds [i]);
		    songData.AddSong (levelData.songName, levelData.singer, listSongIds [i]);
		}	 
	}

	/// <summary>
	/// Rebuilds listSongs for the given tab, reloads the scroller, then scrolls. noticeIndex is
	/// reset first so a notice row from an earlier load cannot keep its shorter size on a list that
	/// no longer has one.
	/// </summary>
	public void loadListSong(int listSongType,bool jumpToIndex=true){
		currentTab = listSongType;
		if (songData == null) {
			songData = GameStatic.ins.songData;
		}
		listSongs.Clear();
		noticeIndex = 9999;
        // Stays 0 on the favourites tab, so the eased jump there goes to the top.
        int firstNotFinish = 0;

        //Add list song to list
        if (currentTab == ALL_SONGS)
        {
		    int noticeRow = -1;
			for (int i = 0; i < songData.listSong.Count; i++)
		    {
                Song song = songData.listSong[i];
                // Adds at most one notice row, because the check stops once noticeRow is set, and
                // i > 0 keeps the first song from ever getting one. It goes before the first song
                // that GameStatic reports locked, with under 2 stars and ads still needed, whose
                // previous song also has under 2 stars. Example: with 1 of 3 ads watched, numAds
                // is 2, so a locked zero-star song after a one-star song gets the notice.
                if(noticeRow == -1 && i > 0)
                {
					int star = GameStatic.getHighScoreStar(song.id);
					int numAds = 3 - GameStatic.ins.getNumberAdsOfSong(song.id);
					bool isUnlock = GameStatic.ins.isSongUnlock(song.id);
					bool isSongBeforePlayed = GameStatic.getHighScoreStar(songData.listSong[i-1].id) >= 2;
					if(!isUnlock && star < 2 && numAds > 0 && !isSongBeforePlayed){
						noticeRow = i;
						noticeIndex = i;
						// Inserted before the song itself, so noticeIndex points at the notice row
						// and the song moves down one data index.
						listSongs.Add(new Song("text_notice","","",false));
					}
				}
				listSongs.Add(song);
            }
            firstNotFinish = GameStatic.ins.getFirstSongLock();

        }else if(currentTab == FAVOURITE_SONGS)
        {
		    for (int i = 0; i < songData.listSong.Count; i++)
		    {
			    Song song = songData.listSong[i];
			    // Song does not override Equals, so Contains compares references: it drops the
			    // same object listed twice in songData, not two Song objects with equal ids.
			    if (GameStatic.ins.isFavoriteSong(song.id) && !listSongs.Contains(song))
			    {
				    listSongs.Add(song);
			    }
		    }
        }

		// The delegate is set before ReloadData so the reload asks this controller for row count,
		// sizes and cells.
		scroller.Delegate = this;
		scroller.ReloadData();
		scroller.SetPositionZ(220);
		// A stored list position (saved in OnDisable or before an unlock reload) takes priority
		// over the scroll to the first locked song when it lies within this list (one saved on the
		// other tab may not); the jump is immediate and one row further down.
		if (GameStatic.ins.currentSongIndex > 0 && GameStatic.ins.currentSongIndex + 1 < listSongs.Count)
		{
			// Example: a saved index of 4 jumps straight to data index 5. With 10 rows, 8 is the
			// largest saved index that still jumps, and 0 never does here.
			scroller.JumpToDataIndex(GameStatic.ins.currentSongIndex + 1, 0, 0, true, EnhancedScroller.TweenType.immediate, 0f, null);
		}
		else if (jumpToIndex)
		{
			// Eases over 2 seconds to two rows above the getFirstSongLock value, clamped at 0: a
			// value of 7 gives row 5 and a value of 1 gives row 0.
			scroller.JumpToDataIndex(Mathf.Max(firstNotFinish - 2, 0), 0, 0, true, EnhancedScroller.TweenType.easeInOutQuad, 2f, null);
		}
    }


	/// <summary>
	/// Reloads the current tab without the eased jump and logs the saved index first.
	/// </summary>
	public void reloadData(){
		Debug.Log("Show index " + GameStatic.ins.currentSongIndex);
		loadListSong(currentTab, false);
		// loadListSong may already have jumped with an ease; this second immediate jump to the
		// saved position overrides it when that position lies within the list.
		if (GameStatic.ins.currentSongIndex + 1 < listSongs.Count)
		{
			// Unlike loadListSong, this has no check for an index above 0, so a saved 0 still
			// jumps to data index 1.
			scroller.JumpToDataIndex(GameStatic.ins.currentSongIndex + 1, 0, 0, true, EnhancedScroller.TweenType.immediate, 0f, null);
		}
	}

	#region EnhancedScroller Handlers
	/// <summary>
	/// The scroller calls this for each data index it shows and reuses cell objects, so every
	/// displayed field is set again on each call.
	/// </summary>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		Song song = listSongs[dataIndex];
		if (song.id.Equals("text_notice"))
		{
			// The notice row is returned without SetInfo, so its cell keeps whatever its prefab
			// shows.
			return scroller.GetCellView(textNoticeSongPrefab);
		}
		SongUI songCellView = scroller.GetCellView(songPrefab) as SongUI;
        int star = GameStatic.getHighScoreStar(song.id);
		// Example: a song not flagged unlock with 1 ad watched gets 2, which SongUI shows as x2.
		int numAds = song.unlock? 0 : 3 - GameStatic.ins.getNumberAdsOfSong(song.id);
		bool isFavorite = GameStatic.ins.isFavoriteSong(song.id);
		// Displayed number is 1-based before the notice row; at and after it, the notice row's
		// extra slot already shifts dataIndex by one. E.g. with noticeIndex 5, data 4 shows "5" and
		// data 6 shows "6".
		int offsetIndex = (dataIndex >= noticeIndex) ? dataIndex : dataIndex + 1;
		// The lock display follows GameStatic, not song.unlock.
		bool isUnlock = GameStatic.ins.isSongUnlock(song.id);
		songCellView.SetInfo ((offsetIndex).ToString (), song.songName, song.singer, star, song.id, numAds, isFavorite, isUnlock);
		return songCellView;
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return listSongs.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// The notice row gets size 200 and every other row 276; with noticeIndex at 9999 no row
		// matches, so all rows are 276.
		return ((noticeIndex == dataIndex)? 200f : 276f);
	}
	#endregion

	public int getStarOfLastSong(string songID){
		// Neighbours come from GameStatic rather than listSongs, so the notice row plays no part
		// here; this returns 0 when there is no previous song.
		Song lastSong = GameStatic.ins.getPreviousSong(songID);
		if (lastSong != null) {
			return GameStatic.getHighScoreStar (lastSong.id);
		} else {
			return 0;
		}

	}

	public int getStarOfNextSong(string songID){
		// Same as getStarOfLastSong, for the following song, and returns 0 when none follows.
		Song nextSong = GameStatic.ins.getNextSong(songID);
		if (nextSong != null) {
			return GameStatic.getHighScoreStar(nextSong.id);
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Shuffles a copy of listSongIds by repeatedly removing a random element and logs the picks as
	/// a quoted, comma-separated list. listSongIds and listSongs stay unchanged.
	/// </summary>
	private void RandomListSong(){
		List<string> tempListItems = new List<string> (listSongIds);
		List<string> randomItem = new List<string> ();
		string result = string.Empty;
		while (tempListItems.Count > 0) {
			int index = UnityEngine.Random.Range (0, tempListItems.Count);
			randomItem.Add (tempListItems [index]);
			result += "\"" + tempListItems [index] + "\",";
			// A line break follows each pick made while 9, 19, 29 and so on ids remained.
			if (tempListItems.Count % 10 == 9) {
				result += "\n";
			}
			tempListItems.RemoveAt (index);
		}
		Debug.Log (result);
	}

    public void OnScrollRect(Vector2 value)
    {
        // In Unity's ScrollRect, a vertical normalized position of 1 is the top and 0 is the
        // bottom, and the slider takes that same value.
        if (scroller.GetScrollRect().vertical && verticalSlider != null)
        {
            verticalSlider.value = scroller.GetScrollRect().verticalNormalizedPosition;
        }
    }

    public void OnVerticalSlide(float value)
    {
		scroller.GetScrollRect().verticalNormalizedPosition = value;
    }
}
