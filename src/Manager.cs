/*
 * Keeps one game run's settings and saved results. On Awake it becomes the shared instance and
 * reads the mileage and this level's best time from PlayerPrefs. On Start it builds the track from
 * its level fields, then starts the ball's run. The lose and win paths show their panels and save
 * the mileage, and the win path also stores a new best time. The lost panel's two buttons restart
 * the run or ask for a rewarded video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;

/// <summary>
/// The game scene's controller: holds the level's values, builds the track, starts the run and
/// shows its outcome. The other scripts reach it through the static instanca.
/// </summary>
public class Manager : MonoBehaviour {

	public static Manager instanca;

	public int levelpackselected;
	public int levelselected;
	public string levelName;
	public Text levelPackTileText;

	public int numberOfLives;
	public int numberOfJumps;
	// The level's seconds; 0 means the clock counts up.
	public float originalInicijalnaStoperica;
	[HideInInspector]
	public float inicijalnaStoperica;

	public float d_mass;
	public float d_drag;
	public float d_angularDrag;
	public float d_movePower;
	public float d_maxAngularVelocity;
	public float d_jumpPower;
	public bool d_useTorque;

	public Color bojatekstaT;
	public Color bojatekstaG;
	public Color bojatekstaM;
	public string[] ranknames;
	public float trackStretch = 1;

	public GameObject freeLookCamera;
	public GameObject pickupsContainer;
	public GameObject ColliderTrack;
	public GameObject pausemenuPanel;
	public GameObject optionsMenu;
	public AudioSource metalImpact;
	public AudioSource inGameMusic;

	// Written by tiles and BallUserControl.
	[HideInInspector]
	public int trackWidth;
	[HideInInspector]
	public int trackLenght;
	[HideInInspector]
	public string[] meshLines;
	[HideInInspector]
	public float startBannerHeight;
	[HideInInspector]
	public float finishBannerHeight;
	[HideInInspector]
	public float najnizatacka;
	[HideInInspector]
	public float stopericaizigre;

	[HideInInspector]
	public MainMenu.PlayerData playerData = new MainMenu.PlayerData();
	[HideInInspector]
	public string bestTime;

	public tiles track;
	public BallUserControl ball;
	public string levelFileName;
	public char tilechar;
	public float flatness;
	public float curved;
	public float amplituda;
	public float iterator;

	public Text flashText;
	public Text notifyText;
	public GameObject lostPanel;
	public Text lostText;
	public GameObject winnerPanel;

	private int flashNo;

	void Awake () {
		instanca = this;
		// The same key MainMenu keeps the mileage under.
		playerData.mileage = PlayerPrefs.GetFloat("ml", 0f);
		float best = PlayerPrefs.GetFloat(bestTimeKey(), 0f);
		// A stored 0 means no record yet and shows as "-"; a stored 12.3 shows as "12.30".
		bestTime = best > 0 ? string.Format("{0:0.00}", best) : "-";
	}

	void Start () {
		track.BuildMesh(1, levelFileName, tilechar, flatness, curved, false, amplituda, iterator);
		ball.StartujIgru();
	}

	private string bestTimeKey()
	{
		// Pack 1 level 1 gives "best1_1", so each pack and level pair keeps its own record.
		return "best" + levelpackselected + "_" + levelselected;
	}

	private void saveMileage()
	{
		PlayerPrefs.SetFloat("ml", playerData.mileage);
		PlayerPrefs.Save();
	}

	public string GetLevelSelected()
	{
		return levelselected.ToString();
	}

	public void FlashText(string text, float delay)
	{
		StartCoroutine(flash(text, delay));
	}

	/// <summary>
	/// Each flash takes its number only after its delay. For two flashes shown 0.3 s apart, the
	/// first does not clear the text and the second clears it at 0.8 s.
	/// </summary>
	IEnumerator flash(string text, float delay)
	{
		yield return new WaitForSeconds(delay);
		int no = ++flashNo;
		flashText.text = text;

		yield return new WaitForSeconds(0.5f);
		// A later flash owns the text now.
		if (no == flashNo)
			flashText.text = "";
	}

	public void doNotify(string text, Color color)
	{
		notifyText.text = text;
		notifyText.color = color;
	}

	void onIzgubljeno(string message)
	{
		lostText.text = message;
		lostPanel.SetActive(true);
		// The mileage is saved before the interstitial is asked for.
		saveMileage();
		Admanager.Instance.ShowInterstitial();
	}

	void onPobedaRegistrujDone()
	{
		// With a countdown, the time taken is the starting seconds minus the clock's reading, so
		// 30 at the start and 12 left gives 18. Without one, the reading itself is the time.
		float seconds = stopericaizigre;
		if (originalInicijalnaStoperica > 0)
			seconds = inicijalnaStoperica - stopericaizigre;

		float best = PlayerPrefs.GetFloat(bestTimeKey(), 0f);
		// The record is replaced only when none is stored or the new time is lower. The Save in
		// saveMileage then writes it out with the mileage.
		if (best == 0 || seconds < best)
		{
			PlayerPrefs.SetFloat(bestTimeKey(), seconds);
			bestTime = string.Format("{0:0.00}", seconds);
		}
		saveMileage();
	}

	void onPobeda()
	{
		winnerPanel.SetActive(true);
	}

	public void youLostOnRestartLevelClick()
	{
		lostPanel.SetActive(false);
		ball.StartujIgru();
	}

	public void youLostOnWatchVideoClick()
	{
		// With no video loaded, only a new request is made, and the player must click again to
		// watch.
		if (Admanager.Instance.rewardAd.IsLoaded())
			Admanager.Instance.rewardAd.Show();
		else
			Admanager.Instance.requestNewReward();
	}
}
