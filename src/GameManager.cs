using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// Kept across scene loads: saves the progress that the level blocks read, loads levels by chapter
/// and level, and shows the rewarded video whose reward runs a hint. Awake sets sharedInstance so
/// every level can reach it.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager sharedInstance;
	public RewardBasedVideoAd rewardBasedVideo;
	public string adUnitId;

	void Awake() {
		sharedInstance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		RequestRewardBasedVideo ();
	}

	public void SaveStatusOnPrefs(int chapter, int level) {
		// Progress only moves forward, so replaying an earlier level locks nothing again.
		int savedChapter = PlayerPrefs.GetInt ("chapter", 1);
		if (chapter > savedChapter || (chapter == savedChapter && level > PlayerPrefs.GetInt ("level", 1))) {
			PlayerPrefs.SetInt ("chapter", chapter);
			PlayerPrefs.SetInt ("level", level);
		}
	}

	public void LoadLevel(int chapter, int level, bool restart) {
		// Scene names follow chapter_level, e.g. "2_3".
		SceneManager.LoadScene (chapter + "_" + level);
	}

	private void RequestRewardBasedVideo() {
		rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), adUnitId);
	}

	// The reward pays for one hint; the next ad is loaded for the next one.
	private void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		PlayController.sharedInstance.executeHint ();
		RequestRewardBasedVideo ();
	}
}
