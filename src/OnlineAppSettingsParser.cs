/*
 * Downloads a platform-specific XML settings file, deserializes it into OnlineAppSettings and
 * copies each field into the user's monetization save data. The parser is a lazily created
 * singleton on its own GameObject that survives scene loads. TryToDownloadAppSettings starts the
 * download coroutine on it. An unsupported platform, an empty response or a parse failure ends the
 * coroutine and leaves the saved values unchanged.
 */
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XmlSerializer maps each public field to a child element of the same name under the
/// OnlineAppSettings root.
/// </summary>
[System.Serializable]
[XmlRoot("OnlineAppSettings")]
public class OnlineAppSettings
{
	public int ratemeTimeout0;
	public int ratemeTimeout1;
	public int ratemeTimeout2;
	public int interstitialDelay;
	public int interstitialWeightChartboost;
	public int interstitialWeightAdmob;
	public int interstitialWeightAdColony;
	public int rewardedInterstitialWeightAdColony;
	public int offerwallWeightSupersonic;
	public int offerwallWeightSponsorpay;
}

public class OnlineAppSettingsParser : MonoBehaviour
{
	static OnlineAppSettingsParser instance;	
	/// <summary>
	/// The first call creates a GameObject, marks it to persist across scene loads and attaches the
	/// component.
	/// </summary>
	public static OnlineAppSettingsParser Instance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject();
			DontDestroyOnLoad(go);
			go.name = "OnlineAppSettingsParser";
			instance = go.AddComponent<OnlineAppSettingsParser>();
		}
		
		return instance;
	}
	
	/// <summary>
	/// After Destroy, Unity's overloaded null comparison makes the destroyed instance compare equal
	/// to null, so a later Instance call builds a new one.
	/// </summary>
	public static void Release()
	{
		if (instance != null && instance.gameObject != null)
			Destroy (instance.gameObject);
	}
	
	private OnlineAppSettingsParser(){}

	public void TryToDownloadAppSettings()
	{
		StartCoroutine(DownloadAppSettings());
	}

	IEnumerator DownloadAppSettings()
	{
		string appSettingsUrl = string.Empty;
		
		// The editor fetches the Android file.
		if (Application.isEditor || Application.platform == RuntimePlatform.Android)
		{			
			appSettingsUrl = "http://play.gamestudio.example/dfwg/android/dfwg_OnlineAppSettings.xml";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			appSettingsUrl = "http://play.gamestudio.example/dfwg/ios/dfwg_OnlineAppSettings.xml";
		}
		else
		{
			yield break;	// unsupported platform reached
		}
	
		WWW wwwObject = new WWW(appSettingsUrl);
		yield return wwwObject;
		
		// Zero downloaded bytes is treated as a failed download and aborts without touching save
		// data.
		if (wwwObject.bytesDownloaded == 0)
		{
			yield break;
		}
		
		OnlineAppSettings parsedAppSettings = GetContentFromContentXml(wwwObject);
		if (parsedAppSettings == null)
		{
			yield break;
		}
		
		// Every downloaded value overwrites the stored one, with no range checks.
		MonetarizationSaveData msd	= Singleton<UserProfile>.SharedInstance().GetSaveData().monetarizationSaveData;
		msd.ratemeTimeout0			= parsedAppSettings.ratemeTimeout0;
		msd.ratemeTimeout1			= parsedAppSettings.ratemeTimeout1;
		msd.ratemeTimeout2			= parsedAppSettings.ratemeTimeout2;
		msd.interstitialDelay		= parsedAppSettings.interstitialDelay;
		msd.interstitialWeightAdmob	= parsedAppSettings.interstitialWeightAdmob;
		msd.interstitialWeightChartboost	= parsedAppSettings.interstitialWeightChartboost;
		msd.interstitialWeightAdColony	= parsedAppSettings.interstitialWeightAdColony;
		msd.rewardedInterstitialWeightAdColony	= parsedAppSettings.rewardedInterstitialWeightAdColony;
		msd.offerwallWeightSponsorpay	= parsedAppSettings.offerwallWeightSponsorpay;
		msd.offerwallWeightSupersonic	= parsedAppSettings.offerwallWeightSupersonic;
	}
	
	OnlineAppSettings GetContentFromContentXml(WWW wwwObject)
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(OnlineAppSettings));
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// DTD processing is prohibited and no resolver is set, so the reader loads no DTDs or
			// external entities.
			readerSettings.DtdProcessing = DtdProcessing.Prohibit;
			readerSettings.XmlResolver = null;
			
			using (MemoryStream stream = new MemoryStream(wwwObject.bytes))
			using (XmlReader reader = XmlReader.Create(stream, readerSettings))
			{
				// A document whose root deserializes to another type yields null through "as"; any
				// exception is logged, and null is returned as well.
				return serializer.Deserialize (reader) as OnlineAppSettings;
			}
		}
		catch (System.Exception exception)
		{
			Debug.LogException(exception);
			return null;
		}
	}
}
