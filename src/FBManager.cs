/*
 * Keeps one persistent Facebook helper that starts the SDK and posts a level-result link.
 * ShareLink copies the result values into fields, then calls Share directly if the user is logged
 * in. Otherwise it requests a login, and AuthCallback calls Share once the login succeeds. Share
 * builds the post text from those fields and shares a link from the urls array, which Start fills.
 * HandleResult turns the share outcome into an on-screen notice through Manager.instanca.doNotify.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class FBManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; any later copy destroys itself, so this stays the
	/// only live instance across scene loads.
	/// </summary>
	public static FBManager Instance;
	[HideInInspector]
	public int randomURL;
	[HideInInspector]
	public int randomLength = 9;
	private string[] urls;

	private string time,
				   besttime,
				   levelpackname,
				   levelname,
				   mileage,
			       pr0, pr1, pr2, pr3, pr4, pr5, pr6, pr7, totalFinished;
				   
	private int rank;			

	/// <summary>
	/// Builds one address per index with a two-digit, one-based suffix, so i = 0 gives "01/" and i
	/// = 8 gives "09/".
	/// </summary>
	void InitUrls( int rng)
	{
		urls = new string[rng];
		for (int i = 0; i < rng; i++)
		{
			urls[i] = "https://gamestudio.example/ljcar" + (i+1).ToString("D2") + "/";
		}
	}

	private void Awake()
	{
		// A duplicate is removed at once in Awake, so its Start never runs and the SDK is not
		// initialised twice.
		if(Instance) {
			DestroyImmediate(this.gameObject);
		}else {
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	private void Start()
	{

		// The SDK is initialised only once; when it is already running, the app activation is just
		// logged again.
		if(!FB.IsInitialized)
			FB.Init(OnInitComplete, OnHideUnity);
		else FB.ActivateApp();

		InitUrls(randomLength);
		
	}

	/// <summary>
	/// True only when the SDK is initialised and a user is logged in.
	/// </summary>
	public bool IsLoggedIn() {
		if( FB.IsInitialized)
		{
			if(FB.IsLoggedIn) {
				return true;
			} 
			else 
			{
				return false;
			}
		}else 
			{
				return false;
			}
	}

	public void ShareLink(string m_time, string m_besttime, string m_levelpackname, string m_levelname, string m_mileage, int m_rank,
							string m_pr0, string m_pr1, string m_pr2, string m_pr3, string m_pr4, string m_pr5, string m_pr6, string m_pr7, string m_totalFinished)
	{
		var perms = new List<string>(){"public_profile", "email","user_friends"};

		// The values are stored in fields because the login path finishes later in AuthCallback,
		// which calls Share without arguments.
		time=m_time;
		besttime=m_besttime;
		levelpackname=m_levelpackname;
		levelname=m_levelname;
		mileage = m_mileage;
		rank = m_rank;
		pr0 = m_pr0;
		pr1 = m_pr1;
		pr2 = m_pr2;
		pr3 = m_pr3;
		pr4 = m_pr4;
		pr5 = m_pr5;
		pr6 = m_pr6;
		pr7 = m_pr7;
		totalFinished = m_totalFinished;

		// If the SDK is not initialised yet, the values are stored but nothing is shared and no
		// notice appears.
		if(FB.IsInitialized) {
			if(!FB.IsLoggedIn) {
				FB.LogInWithReadPermissions(perms, AuthCallback);
				return;
			}
			else Share();
		}
	}

	void AuthCallback(ILoginResult result)
	{
		// This checks the SDK login state rather than the result, so a cancelled login and a
		// failed login both show the same notice.
		if (FB.IsLoggedIn) {
			Share();
		} else
		{
			Manager.instanca.doNotify("Login was not successful", new Color(150f / 255f, 0f, 0f, 237f / 255f) );
		}
	}

	void Share()
	{
		if(FB.IsInitialized)
		{
			string infoText =  string.Format("I've just completed Little Jumping Car level '{0} {1}' in {2} seconds" , levelpackname,levelname,time);

			// rank is printed with D1 and also indexes Manager.instanca.ranknames, so it must be a
			// valid index there; for example, rank 3 prints "3/8" followed by that rank's name.
			string descText = string.Format("Best time:{0}, Miles traveled:{1}, My rank:{2:D1}/8 {3}, Finished levels:{12}", besttime,mileage, rank,
			Manager.instanca.ranknames[rank], pr0, pr1,pr2,pr3,pr4,pr5,pr6,pr7, totalFinished);
			FB.ShareLink(new Uri(urls[randomURL]) ,infoText,descText, null, HandleResult);
		}
	}

	private void OnInitComplete() {
		if (FB.IsInitialized) {
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// The SDK calls this when its overlay hides or shows the game, and gameplay time is frozen or
	/// restored to match.
	/// </summary>
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	protected void HandleResult(IShareResult result) {
		// A null result and a non-empty Error each show a red notice. A cancelled share shows
		// nothing. Otherwise a non-empty RawResult counts as success.
		if (result == null) {
			Manager.instanca.doNotify("Can't connect to Facebook", new Color(150f / 255f, 0f, 0f, 237f / 255f) );
			return;
		}
                      
		// Some platforms return the empty string instead of null.
		if (!String.IsNullOrEmpty(result.Error))
		{
			Manager.instanca.doNotify("ERROR: Can't connect to Facebook", new Color(150f / 255f, 0f, 0f, 237f / 255f) );
		}
		else if (!result.Cancelled)
		{
			if (!String.IsNullOrEmpty (result.RawResult))
			{
				Manager.instanca.doNotify("You've successfully shared Facebook post.", new Color(0f, 44f / 255f, 150f / 255f, 237f / 255f) );
			} 
			else 
			{
				Manager.instanca.doNotify("Error: Can't connect to Facebook. Empty Response.", new Color(150f / 255f, 0f, 0f, 237f / 255f) );	
			}
		}
	}
}
