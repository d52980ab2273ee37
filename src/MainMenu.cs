/*
 * Runs the main menu and its options, about and control-layout panels over one static PlayerData
 * shared by every instance. Awake loads that data from PlayerPrefs, and Start shows only the main
 * panel and applies the saved volumes. Volume and layout changes are written to PlayerData as soon
 * as the controls move, while name, tilt and sensitivity are written only when Options OK is
 * pressed. saveSettings writes everything back on OK, on regaining focus, on quit and before a
 * level loads. Update cycles the menu icon animations and lets Escape close whichever sub-panel is
 * open. Starting a level hides the menu and loads the scene asynchronously while a progress bar
 * follows it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public Text mileageText;
	public GameObject introText;
	public GameObject traka;
	public GameObject toonSportsCar;

	public GameObject mainMenu;
	public GameObject optionsMenu;
	public GameObject aboutMenu;
	public GameObject ctrlLayoutMenu;

	public InputField optionsName;
	public Slider sliderMusic;
	public Slider sliderSound;

	public Toggle toogleTilt;
	public Slider sliderSensitivity;

	public Image ctrLayoutImg0;
	public Image ctrLayoutImg1;
	public Image ctrLayoutImg2;
	public Image ctrLayoutImg3;
	public Image ctrLayoutImg4;
	public Image ctrLayoutImg5;

	public Image ctrLayoutImgPreview0;
	public Image ctrLayoutImgPreview1;
	public Image ctrLayoutImgPreview2;
	public Image ctrLayoutImgPreview3;
	public Image ctrLayoutImgPreview4;
	public Image ctrLayoutImgPreview5;

	public Image ikona1;
	public Image ikona2;
	public Image ikona3;
	public Image ikona4;

	/// <summary>
	/// Seconds counted since the last icon animation trigger.
	/// </summary>
	private float protekloVreme = 0;

	public Slider loadingBar;
	public GameObject loadingImage;

	public AudioSource pingAudio;
	public AudioSource clickAudio;
	public AudioSource bgMusic;

	private AsyncOperation async = null;

	/// <summary>
	/// The sensitivity slider runs 0 to 1 and maps linearly onto this range; for example, 0.5 gives
	/// 10 + 270 * 0.5 = 145.
	/// </summary>
	private int minSens = 10;
	private int maxSens = 280;
	private int defaultSens = 50;
	/// <summary>
	/// iconaNo and smer make a ping-pong sequence: starting at 2 with step -1, the first tick gives
	/// 1 and flips the step, then 2, 3, 4 with another flip, then 3, 2, 1 and so on.
	/// </summary>
	private int iconaNo = 2;
	private int smer = -1;

	public class PlayerData
	{
		public int ctrLayout;
		public float mileage;
		public string playerName;
		public float musicVol;
		public float soundVol;
		public bool tilt;
		public float tiltSensitivity;
	}

	/// <summary>
	/// Static, so the values survive scene loads; every Awake reloads them from PlayerPrefs anyway.
	/// </summary>
	private static PlayerData playerData = new PlayerData();
	 
	 public void OnGeoClick()
	 {
		 Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.geometry");
	 }

	 void Update() {
		 if (mainMenu.activeSelf)
		 {
			 // The timer only runs while the main panel is visible. It is reset to 0 rather than
			 // reduced by 1, so the interval is slightly over a second.
			 protekloVreme += Time.deltaTime;

			 if(protekloVreme>1)
			 {
				 protekloVreme=0;


				 iconaNo += smer;
				 if ( iconaNo == 4 || iconaNo == 1)
					 smer *= -1;

				 switch(iconaNo)
				 {
				 case 1:
					 ikona1.GetComponent<Animator>().SetTrigger("go");
					 break;
				 case 2:
					 ikona2.GetComponent<Animator>().SetTrigger("go");
					 break;
				 case 3:
					 ikona3.GetComponent<Animator>().SetTrigger("go");
					 break;
				 case 4:
					 ikona4.GetComponent<Animator>().SetTrigger("go");
					 break;
				 }
					 
			 }
		 }

		 // Each check needs its own panel to be active, so Escape closes only the panel currently
		 // shown.
		 if (optionsMenu.activeSelf && Input.GetKeyDown("escape"))
		 {
			 OnOptionsOKClick();
		 }

		 if (aboutMenu.activeSelf && Input.GetKeyDown("escape"))
		 {
			 OnAboutOKClick();
		 }
			 
		 if (ctrlLayoutMenu.activeSelf && Input.GetKeyDown("escape"))
		 {
			 OnCtrlLayoutOKClick();
		 }
	 }



	public void OnCtrlLayoutOKClick()
	{
		ctrlLayoutMenu.SetActive(false);
		optionsMenu.SetActive(true);
		pingAudio.Play();
	}

	/// <summary>
	/// Layouts 0 to 5 each have an image and a preview. Any other value is still stored but leaves
	/// all of them hidden.
	/// </summary>
	public void OnLayoutButtonClick(int layout)
	{
		pingAudio.Play();
		playerData.ctrLayout = layout;
		

		ctrLayoutImg0.enabled = false;
		ctrLayoutImg1.enabled = false;
		ctrLayoutImg2.enabled = false;
		ctrLayoutImg3.enabled = false;
		ctrLayoutImg4.enabled = false;
		ctrLayoutImg5.enabled = false;

		ctrLayoutImgPreview0.enabled = false;
		ctrLayoutImgPreview1.enabled = false;
		// Everything is hidden first, so only the chosen layout's image and preview stay visible
		// after the switch.
		ctrLayoutImgPreview2.enabled = false;
		ctrLayoutImgPreview3.enabled = false;
		ctrLayoutImgPreview4.enabled = false;
		ctrLayoutImgPreview5.enabled = false;

		switch(playerData.ctrLayout)
		{
		case 0:
			ctrLayoutImg0.enabled = true;
			ctrLayoutImgPreview0.enabled = true;
			break;
		case 1:
			ctrLayoutImg1.enabled = true;
			ctrLayoutImgPreview1.enabled = true;
			break;
		case 2:
			ctrLayoutImg2.enabled = true;
			ctrLayoutImgPreview2.enabled = true;
			break;
		case 3:
			ctrLayoutImg3.enabled = true;
			ctrLayoutImgPreview3.enabled = true;
			break;
		case 4:
			ctrLayoutImg4.enabled = true;
			ctrLayoutImgPreview4.enabled = true;
			break;
		case 5:
			ctrLayoutImg5.enabled = true;
			ctrLayoutImgPreview5.enabled = true;
			break;
		}
	}
		
	private void setSoundVolumes()
	{
		clickAudio.volume = playerData.soundVol;
		pingAudio.volume = playerData.soundVol;
		bgMusic.volume = playerData.musicVol;
	}

	public void OnSoundValueChanged()
	{
		playerData.soundVol = sliderSound.value;
		setSoundVolumes();

		// The click plays as a volume preview and is not restarted while it is still playing, so
		// dragging the slider does not pile up sounds.
		if (!clickAudio.isPlaying)
			clickAudio.Play();
	}
	 
	public void OnMusicValueChanged()
	{
		playerData.musicVol = sliderMusic.value;
		setSoundVolumes();
	}
	 
	public void OnSensitivityValueChanged()
	{
		playerData.tiltSensitivity = minSens + (maxSens - minSens) * sliderSensitivity.value;
	}

	/// <summary>
	/// Turning tilt off only locks the slider and keeps the stored sensitivity; turning it on
	/// recomputes sensitivity from the slider.
	/// </summary>
	public void OnTiltChange()
	{
		if(toogleTilt.isOn)
		{
			sliderSensitivity.interactable = true;
			playerData.tiltSensitivity = minSens + (maxSens - minSens) * sliderSensitivity.value;
		}
		else
		{
			sliderSensitivity.interactable = false;
		
		}
	}

	public void OnOptionsOKClick()
	{
		// Name, tilt and sensitivity are committed only here. Volumes and layout were already
		// written live by their own handlers.
		playerData.playerName = optionsName.text;
		playerData.tilt = toogleTilt.isOn;
		playerData.tiltSensitivity = minSens + (maxSens - minSens) * sliderSensitivity.value;
		pingAudio.Play();
		optionsMenu.SetActive(false);
		mainMenu.SetActive(true);
		saveSettings();
	}

	public void OnOptionsAdvancedClick()
	{
		pingAudio.Play();
		optionsMenu.SetActive(false);
		ctrlLayoutMenu.SetActive(true);

		// The current layout is shown the same way OnLayoutButtonClick shows it, so the panel
		// opens on the saved choice.
		ctrLayoutImg0.enabled = false;
		ctrLayoutImg1.enabled = false;
		ctrLayoutImg2.enabled = false;
		ctrLayoutImg3.enabled = false;
		ctrLayoutImg4.enabled = false;
		ctrLayoutImg5.enabled = false;

		ctrLayoutImgPreview0.enabled = false;
		ctrLayoutImgPreview1.enabled = false;
		ctrLayoutImgPreview2.enabled = false;
		ctrLayoutImgPreview3.enabled = false;
		ctrLayoutImgPreview4.enabled = false;
		ctrLayoutImgPreview5.enabled = false;

		switch(playerData.ctrLayout)
		{
		case 0:
			ctrLayoutImg0.enabled = true;
			ctrLayoutImgPreview0.enabled = true;
			break;
		case 1:
			ctrLayoutImg1.enabled = true;
			ctrLayoutImgPreview1.enabled = true;
			break;
		case 2:
			ctrLayoutImg2.enabled = true;
			ctrLayoutImgPreview2.enabled = true;
			break;
		case 3:
			ctrLayoutImg3.enabled = true;
			ctrLayoutImgPreview3.enabled = true;
			break;
		case 4:
			ctrLayoutImg4.enabled = true;
			ctrLayoutImgPreview4.enabled = true;
			break;
		case 5:
			ctrLayoutImg5.enabled = true;
			ctrLayoutImgPreview5.enabled = true;
			break;
		}
	}

	void OnApplicationQuit()
    {
		saveSettings();
    }

	/// <summary>
	/// Saves only when focus comes back, not when it is lost.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
        if(hasFocus) {
			saveSettings();
        }
    }

	/// <summary>
	/// Saves every setting. The keys must match loadSettings, and tilt is stored
	/// as 1 or 0.
	/// </summary>
	private void saveSettings()
	{
		PlayerPrefs.SetInt("ctrllayout", playerData.ctrLayout);
		PlayerPrefs.SetString ("name",playerData.playerName);
		PlayerPrefs.SetFloat ("ml",playerData.mileage);
		PlayerPrefs.SetFloat ("musicVol",playerData.musicVol);
		PlayerPrefs.SetFloat ("soundVol",playerData.soundVol);
		// PlayerPrefs has no bool type, so tilt is stored as 1 or 0 and loadSettings treats only 1
		// as on.
		PlayerPrefs.SetInt ("tilt", playerData.tilt ? 1 : 0);
		PlayerPrefs.SetFloat ( "tiltsens", playerData.tiltSensitivity);
		PlayerPrefs.Save();
	}

	private void loadSettings()
	{
		// Defaults for keys that were never saved: layout 0, name "Player", no mileage, full
		// volumes, tilt off, sensitivity defaultSens.
		playerData.ctrLayout = PlayerPrefs.GetInt("ctrllayout", 0);
		playerData.playerName = PlayerPrefs.GetString("name","Player");
		playerData.mileage = PlayerPrefs.GetFloat("ml",0f);
		playerData.musicVol = PlayerPrefs.GetFloat("musicVol",1f);
		playerData.soundVol = PlayerPrefs.GetFloat("soundVol",1f);
		playerData.tilt = PlayerPrefs.GetInt("tilt",0) == 1;
		playerData.tiltSensitivity = PlayerPrefs.GetFloat("tiltsens",defaultSens);
	}

	/// <summary>
	/// Loading in Awake fills PlayerData before Start reads mileage and volumes.
	/// </summary>
	void Awake () {
		loadSettings();
	}

	void Start () {
		mainMenu.SetActive(true);
		optionsMenu.SetActive(false);
		aboutMenu.SetActive(false);
		ctrlLayoutMenu.SetActive(false);

		// The mileage is rounded to two decimals, so 3.456 is shown as "3.46".
		mileageText.text = string.Format("So far you have traveled {0:0.00} miles" , playerData.mileage);
		setSoundVolumes();
	}
	
	public void multiPlayerClick()
	{
		pingAudio.Play();
	}

	public void settingsClick()
	{
		pingAudio.Play();

		optionsName.text = playerData.playerName;
		sliderMusic.value = playerData.musicVol;
		sliderSound.value = playerData.soundVol;
		toogleTilt.isOn = playerData.tilt;
		// This inverts the slider mapping; for example, 145 gives (145 - 10) / 270 = 0.5, and the
		// default 50 gives about 0.148.
		sliderSensitivity.value = (playerData.tiltSensitivity - minSens)/(maxSens - minSens);
				
		mainMenu.SetActive (false);
		optionsMenu.SetActive(true);
	}

	public void aboutClick()
	{
		pingAudio.Play();

		mainMenu.SetActive (false);
		aboutMenu.SetActive(true);

	}

	public void OnAboutOKClick()
	{
		pingAudio.Play();
		aboutMenu.SetActive (false);
		mainMenu.SetActive(true);
	}

	public void quitClick() {
		bgMusic.Stop ();
		Application.Quit();
	}

	public void playClickAsync(int level) {
		pingAudio.Play ();
		// Settings are saved before the scene change, because this menu goes away when the new
		// scene loads.
		saveSettings();

		introText.SetActive(false);
		traka.SetActive(false);
		toonSportsCar.SetActive(false);
		loadingImage.SetActive(true);

		mainMenu.SetActive(false);
		StartCoroutine (LoadLevelWithBar(level));
	}

	IEnumerator LoadLevelWithBar(int level) {

		// level is a scene build index, and the bar is updated once per frame until loading
		// finishes.
		async = SceneManager.LoadSceneAsync(level);

		while (!async.isDone) {

			loadingBar.value = async.progress;

			yield return null;
		}
	}
}
