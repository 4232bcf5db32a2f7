using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NorvitiaNetwork : MonoBehaviour
{
    //Promotional URL
    public const string PROMO_URL_IOS = "http://promo.example/feed/ios/ios_jewelmatch_message.txt";										
    public const string PROMO_URL_AMAZON = "http://promo.example/feed/android/amazon_jewelmatch_message.txt";
    public const string PROMO_URL_ANDROID = "http://promo.example/feed/android/android_jewelmatch_message.txt";
    /// <summary>
    /// Usage starts at 0, so the sixth call to CheckForNewMessage is the first that may fetch a
    /// promo, and every later call may too.
    /// </summary>
    public const int PROMO_COUNT = 6; //Number Of Times App Load will be called before the first promotional pops up!

	//Ask Rate URL
    public const string ASKRATE_URL_IOS = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    public const string ASKRATE_URL_ANDROID = "com.norvitia.android.jewelmatch";
    
	//Our Rate URL
	public const string OUR_RATE_URL_IOS = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
	public const string OUR_RATE_URL_AMAZON = "http://www.amazon.com/gp/mas/dl/android?p=com.norvitia.android.jewelmatch";
	public const string OUR_RATE_URL_ANDROID = "market://details?id=com.norvitia.android.jewelmatch";
	
	//More Games URL
	public const string MOREGAMES_URL_IOS = "itms-apps://itunes.com/apps/norvitiagames/";
	public const string MOREGAMES_URL_AMAZON = "amzn://apps/android?p=com.norvitia.android.jewelmatch&showAll=1";
	public const string MOREGAMES_URL_ANDROID = "market://search?q=pub:\"Norvitia Games\"";
	
	//Find Us on Facebook URL
	public const string FACEBOOK_URL = "http://www.facebook.com/norvitiagames/";

	//Player Prefs for promotional usage
    public const string PROMOUSAGE_KEY = "PromoUsage";
    /// <summary>
    /// Holds DateTime.Now.Ticks as a string, written only when a promo is actually shown.
    /// </summary>
    public const string LASTSHOWN_PROMOUSAGE_KEY = "LastShownPromoUsage"; 	//Player Settings
    /// <summary>
    /// Lowercased message keys, each prefixed with "|", for example "|promo1|promo2".
    /// </summary>
    public const string ALREADYSHOWN_KEY = "AlreadyShownPromos";			//Player Settings
    
    private static NorvitiaNetwork s_Instance;
    /// <summary>
    /// Looked up lazily and cached; returns null when none is in the scene, and the error is logged
    /// only in the editor.
    /// </summary>
    public static NorvitiaNetwork Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(NorvitiaNetwork)) as NorvitiaNetwork;
                if (s_Instance == null && Application.isEditor)
                    Debug.LogError("Could not locate a NorvitiaNetwork object. You have to have exactly one NorvitiaNetwork in the scene.");
            }
            return s_Instance;
        }
    }
	
	public enum BUILD_TYPE
	{
		IOS,
		ANDROID,
		AMAZON,
		SAMSUNG
	}
	
	public static BUILD_TYPE BuildType = BUILD_TYPE.ANDROID;
	
	public void Awake()
	{
		// Keeps the download coroutines alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	public void CheckForNewMessage()
	{
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
        // The counter is saved on every call, even when no promo follows.
        int usage = PlayerPrefs.GetInt(PROMOUSAGE_KEY);
        usage++;
        PlayerPrefs.SetInt(PROMOUSAGE_KEY, usage);

        if (usage >= PROMO_COUNT)
        {
            //get saved value for lastshownpromousage
            long lastShownPromoUsage = -1;
            // A missing or unparsable value falls back to -1, meaning no promo was shown yet.
            try
            {
                lastShownPromoUsage = long.Parse(PlayerPrefs.GetString(LASTSHOWN_PROMOUSAGE_KEY, "-1"));
            }
            catch
            {
                lastShownPromoUsage = -1;
            }
            if (lastShownPromoUsage != -1)
            {
                DateTime dateLastShown = new DateTime(lastShownPromoUsage);
                // Promos are at least one hour apart on local time.
                if ((DateTime.Now - dateLastShown).TotalHours < 1)
                    return;
            }

            // Both coroutines share downloadingFile, so earlier pairs are stopped first.
            StopAllCoroutines();
            StartCoroutine(DownloadFile(GetUrlPromoMessageBox()));
            // DownloadFile runs up to its first yield before this starts, so downloadingFile is
            // already set.
            StartCoroutine(WaitForDownload());
        }
	}
	
    public void ProcessNewMessage(string fileContents)
    {
        if (fileContents != string.Empty)
        {
            fileContents = fileContents.Replace("\r\n", "\n");
            fileContents = fileContents.Replace("\r", "\n");
            // Replace is not repeated, so "\n\n\n" leaves "\n\n" and one empty entry survives.
            fileContents = fileContents.Replace("\n\n", "\n");
            string[] contentsArr = fileContents.Split(new string[] { "\n" },StringSplitOptions.None);
            // The file needs at least four lines: key, title, message, then the URL opened on Yes.
            if (contentsArr.GetUpperBound(0) >= 3)
            {
                //get message which have already been shown from another player pref key
                string alreadyShown = PlayerPrefs.GetString (ALREADYSHOWN_KEY);

                string fileKey = contentsArr[0].ToLower();
                // Padding both sides with "|" keeps key "a" from matching a stored "|ab".
                if (!(alreadyShown + "|").Contains("|" + fileKey + "|"))
                {
                    // Kept for OpenPromoURL.
                    openUrl = contentsArr[3];
                    ShowMessageBoxYesNo(contentsArr[1], contentsArr[2]);

                    //mark this message as been shown
                    alreadyShown += "|" + fileKey;

                    PlayerPrefs.SetString(ALREADYSHOWN_KEY, alreadyShown);
                    PlayerPrefs.SetString(LASTSHOWN_PROMOUSAGE_KEY, DateTime.Now.Ticks.ToString());
                }
            }
        }
    }
    
    WWW downloadingFile;
    IEnumerator DownloadFile(string file)
    {
        downloadingFile = new WWW(file);
        yield return downloadingFile;
    }
 
    IEnumerator WaitForDownload()
    {
        bool finished = false;
        while (!finished)
        {
            if (downloadingFile != null)
            {
                // Polls once per second.
                yield return new WaitForSeconds(1);

                if(downloadingFile != null && downloadingFile.isDone)
                {
                    // A failed or error-page response is not marked as shown, so a later call can
                    // try again.
                    if (downloadingFile.error == null && downloadingFile.text != null && !downloadingFile.text.ToLower().Contains("internal server error"))
                    {
                        ProcessNewMessage(downloadingFile.text);
                    }

                    finished = true;
                    // Clearing the field lets the next CheckForNewMessage start a fresh pair.
                    downloadingFile.Dispose();
                    downloadingFile = null;
                }
            }
        }
    }

	private string openUrl = string.Empty;
    public void ShowMessageBoxYesNo(string theTitle, string theMessage)
    {
        // A literal backslash-n in the downloaded text becomes a line break.
        EtceteraAndroid.showAlert(theTitle, theMessage.Replace("\\n", "\n"), "Yes", "No");
    }
    
    public void OpenPromoURL()
    {
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
        Application.OpenURL(openUrl);
    }
    
    public void AskRate()
    {
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
        // The last argument is true only for AMAZON builds.
        EtceteraAndroid.askForReview(6, 0, 0, "Enjoying the game?", "Please rate it!", (BuildType == BUILD_TYPE.AMAZON));
    }
    
		
	public void OpenFacebook()
	{
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
		Application.OpenURL(FACEBOOK_URL);
	}
	
	public void OpenMoreGames()
	{
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
		Application.OpenURL(GetUrlMoreGames());
	}
	
	public void OpenRateReview()
	{
		//If SamsungApps, no need to process internet connection requirements for Ads
		//Ads on Samsung Apps are not allowed as stated in the terms
		if(BuildType == BUILD_TYPE.SAMSUNG)
			return;
		
		Application.OpenURL(GetUrlRateReview());
	}
	
	/// <summary>
	/// AMAZON shares the Android value; SAMSUNG gets an empty string.
	/// </summary>
	public string GetUrlAskRate()
	{
		string value = string.Empty;
		switch (BuildType)
		{
			case BUILD_TYPE.IOS:
				value = ASKRATE_URL_IOS;
				break;
			case BUILD_TYPE.ANDROID:
			case BUILD_TYPE.AMAZON:
				value = ASKRATE_URL_ANDROID;
				break;
		}
		return value;
	}
	
	/// <summary>
	/// SAMSUNG gets an empty string, but OpenRateReview returns before calling this.
	/// </summary>
	public string GetUrlRateReview()
	{
		string value = string.Empty;
		switch (BuildType)
		{
			case BUILD_TYPE.IOS:
				value = OUR_RATE_URL_IOS;
				break;
			case BUILD_TYPE.ANDROID:
				value = OUR_RATE_URL_ANDROID;
				break;
			case BUILD_TYPE.AMAZON:
				value = OUR_RATE_URL_AMAZON;
				break;
		}
		return value;
	}
	
	public string GetUrlMoreGames()
	{
		string value = string.Empty;
		switch (BuildType)
		{
			case BUILD_TYPE.IOS:
				value = MOREGAMES_URL_IOS;
				break;
			case BUILD_TYPE.ANDROID:
				value = MOREGAMES_URL_ANDROID;
				break;
			case BUILD_TYPE.AMAZON:
				value = MOREGAMES_URL_AMAZON;
				break;
		}
		return value;
	}

	/// <summary>
	/// SAMSUNG gets an empty string, but CheckForNewMessage returns before any download.
	/// </summary>
	public string GetUrlPromoMessageBox()
	{
		string value = string.Empty;
		switch (BuildType)
		{
		case BUILD_TYPE.IOS:
			value = PROMO_URL_IOS;
			break;
		case BUILD_TYPE.ANDROID:
			value = PROMO_URL_ANDROID;
			break;
		case BUILD_TYPE.AMAZON:
			value = PROMO_URL_AMAZON;
			break;
		}
		return value;
	}
}
