using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Nix;
using Nix.Maths;
using Nix.Text;
using Nix.Text.Json;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Ionic.Zlib;

using AndroidPlugin;

public class DrarevioIntroScreen : MonoBehaviour
{
	[Serializable]
	public class preHome
	{
		[Serializable]
		public class preHomeItem
		{
			public string appid = "0";
			public string name = string.Empty;
			public string pname = string.Empty;
			public string url = string.Empty;
			public string iconurl = string.Empty;
		}
		
		public List<preHomeItem> items = new List<preHomeItem>();
	}
	
	static DrarevioIntroScreen instance;

	[Header("Settings")]
	public String PackageName;

	[Header("Touch and i break your legs")]
	public GameObject prefabButtonForList;
	public HorizontalLayoutGroup wrapContent; 
	public ScrollRect uiScrollView;
	public Slider uiSlider;
	public Text labelProgress;
	bool scrollForward = true;
	
	
	bool clickedGameItem = false;
	public static string apiUrl;
	[SerializeField]
	public preHome apiPreHome = new preHome();

	public static DrarevioIntroScreen Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy (this);
			Destroy (this.gameObject);
			Debug.Log("Destroy MainManager instance !");
		}
		else 
		{
			instance = this;
		}
	}

	int trycount = 0;

	void Start () 
	{				
		if(PackageName == "0" || PackageName == "NOTSET" || PackageName == string.Empty)
		{
			Debug.LogError("PACKAGENAME NOT SET IN INTROSCREEN !!!");
		}

		StartZALRIVIA();
		StartCoroutine(loadCoroutine());
		PluginScript.Instance.track("IntroScreen/");
		
		GameObject txt_moregames = uiSlider.transform.root.Find("moregamesfrom/txt_moregames").gameObject;
		txt_moregames.SetActive(false);
		
		GameObject EVNETIX_GO = new GameObject("EvneTixManager");
		EVNETIX_GO.AddComponent<EvneTixManager>();
	}
	
	void Update()
	{
		if(jsonIsLoaded)
		{
			if(scrollForward == true)
				uiScrollView.horizontalNormalizedPosition += Time.deltaTime / 120;
			else
				uiScrollView.horizontalNormalizedPosition -= Time.deltaTime / 120;
			
			if(scrollForward == true && uiScrollView.horizontalNormalizedPosition >= 1f)
				scrollForward = false;
			else if(scrollForward == false && uiScrollView.horizontalNormalizedPosition <= 0f)
				scrollForward = true;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			loadNextScene();
		}
	}
	
	AsyncOperation async;
	bool AsyncSceneReady = false;
	
	IEnumerator loadCoroutine() 
	{
		async = Application.LoadLevelAsync(2);
		async.allowSceneActivation = false;
		async.priority = 0;
		while(async.isDone == false)
		{
			if (async.progress == 0.9f)
			{
				AsyncSceneReady = true;
				yield return new WaitForSeconds(3f);
				uiSlider.value = 1.0f;
				labelProgress.text = "100%";
			}
			else
			{
				uiSlider.value = async.progress;
				labelProgress.text = string.Format ("{0:0}", Nix.Maths.Utils.getPercent(1f, async.progress ,0f)) + "%";
			}
			
			yield return 0;
		}
	}
	
	public void loadNextScene()
	{
		async.allowSceneActivation = true;
	}

	public void StartZALRIVIA()
	{
	}
	
	public void loadUrlParam()
	{
		WWWForm form = new WWWForm();			
		form.AddField("di", Core.getUniqueID());
		form.AddField("lng", LanguageHelper.isFrench() ? "fr" : "en");
		form.AddField("pn", getAppPackageName());
		form.AddField("os", getPlatformString());
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Accept-Encoding", "gzip");
		
		WWW www = new WWW(apiUrl, form.data, headers);
		StartCoroutine(WaitForRequest(www));
	}
	

	IEnumerator WaitForRequest(WWW www)
	{
		if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache")) 
		{
			if(File.GetLastWriteTime(Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes(15.0f) > DateTime.Now)
			{
				Debug.Log ("Recup du json dans le cache !");
				Debug.Log (File.GetLastWriteTime (Application.persistentDataPath + "/mmusiaprehomejsoncache"));
				Debug.Log (File.GetLastWriteTime (Application.persistentDataPath + "/mmusiaprehomejsoncache").AddMinutes (15.0f));
				Debug.Log (DateTime.Now);
				
				loadJsonInApiObj (WorkAround.IO.File.ReadAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache"));
				jsonReady ();
				
				yield break;
			}
		}
		
		yield return www;
		
		
		if(string.IsNullOrEmpty(www.error) && www.isDone)
		{
			string txt = null;
			
			// Test important pour ne pas dégager des callbacks erronés par Unity :(
			if (www.responseHeaders.ContainsKey ("CONTENT-ENCODING") && www.responseHeaders ["CONTENT-ENCODING"].Contains ("gzip")) {
				txt = GZipStream.UncompressString (www.bytes);
			}

			if (txt == null) {
				txt = www.text;
			}



			// On save dans le cache !
			loadJsonInApiObj (txt);
		
			if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache")) {
				File.Delete (Application.persistentDataPath + "/mmusiaprehomejsoncache");
			}
			WorkAround.IO.File.WriteAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache", txt);
						

			jsonReady ();
		}
		else
		{
			// TryCount
			
			Debug.LogError(www.error);
			
			if(trycount <= 2)
			{
				trycount++;
				yield return new WaitForSeconds(0.5f);
				loadUrlParam();
			}
			else
			{

				if (File.Exists (Application.persistentDataPath + "/mmusiaprehomejsoncache")) 
				{
					string txt = null;
		
					txt = WorkAround.IO.File.ReadAllText (Application.persistentDataPath + "/mmusiaprehomejsoncache");
					if(txt == null)
					{
						txt = www.text;
					}
					
					loadJsonInApiObj (txt);
					jsonReady ();
				}
			}
			
	    }
	}
	
	
	public void loadJsonInApiObj(string str)
	{

		Dictionary<string, object> dic = Nix.Text.Json.DrarevioJson.Deserialize(str) as Dictionary<string, object>;
		
		if(dic != null && dic.ContainsKey("OK") && dic.ContainsKey("items") && dic["OK"].ToString() == "1")
		{

			foreach(Dictionary<string, object> d in (List<object>)dic["items"])
			{
				if(d.ContainsKey("appid") && d.ContainsKey("name") && d.ContainsKey("pname") && d.ContainsKey("url") && d.ContainsKey("iconurl"))
				{
					preHome.preHomeItem p = new preHome.preHomeItem();
					p.appid = d["appid"].ToString();
					p.name = d["name"].ToString();
					p.pname = d["pname"].ToString();
					p.url = d["url"].ToString();
					p.iconurl = d["iconurl"].ToString();	
					apiPreHome.items.Add(p);
					}
				}
			}
		}
	
	public string getPlatformString()
	{
		#if UNITY_ANDROID
		return "android";
		#elif UNITY_LINUX
		return "linux";
		#elif UNITY_WEBPLAYER
		return "web";
		#else

		return Application.platform.ToString().ToLower();
		#endif
	}

	public string getAppPackageName()
	{
		if(string.IsNullOrEmpty (Instance.PackageName))
		{
			throw new UnityException("NO PACKAGENAME SET IN ZALRIVIA PREHOME UNITY MANAGER !!!");
		}
		else
		{
			return Instance.PackageName;
		}
	}
	
	public void preHomeClick(preHome.preHomeItem ns)
	{
		clickedGameItem = true;
		
		WWWForm form = new WWWForm();			
		form.AddField("di", Core.getUniqueID());
		form.AddField("a", "cph");
		form.AddField("lng", LanguageHelper.isFrench() ? "fr" : "en");
		form.AddField("pn", getAppPackageName());
		form.AddField("pn2", ns.pname);
		form.AddField("os", getPlatformString());
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Accept-Encoding", "gzip, deflate");
		
		WWW www = new WWW(apiUrl, form.data, headers);
		StartCoroutine(ignoreResponse(www));

		PluginScript.Instance.track("IntroScreen/Click/" + ns.pname);
	}

	IEnumerator ignoreResponse(WWW www)
	{
		yield return www;
		yield return www;
		
		if(string.IsNullOrEmpty(www.error) && www.isDone)
		{
			Debug.Log("Click PreHome OK !");
		}
		else
		{
			Debug.LogError("Click PreHome ERROR !!! : " + www.error);				
		}
	}

	private bool jsonIsLoaded = false;
	
	private void jsonReady()
	{
		for (var i = 0; i < apiPreHome.items.Count; i++)
		{
			GameObject pop = Instantiate(prefabButtonForList);
			pop.GetComponent<RectTransform>().SetParent(uiScrollView.content);
			pop.GetComponent<RectTransform>().localScale = Vector3.one;
			pop.GetComponent<IntroScreenButton>().cleanImageAndLabelInList();

			pop.GetComponent<IntroScreenButton>().pname = apiPreHome.items[i].name;
			pop.GetComponent<IntroScreenButton>().itemFromApi = apiPreHome.items[i];

			pop.name = Nix.Text.Utils.int2String0000(i) + "button";
			
			StartCoroutine(getAppIcon(0.01f,pop, apiPreHome.items[i].iconurl, apiPreHome.items[i].name,apiPreHome.items[i].url));
		}
		
		jsonIsLoaded = true; 
	}
	
	IEnumerator getAppIcon(float waitTime,GameObject go, string url,string appName, string urlMarket)
	{
		yield return new WaitForSeconds(waitTime);
		
		IntroScreenImageCacheManager.Instance.getImageCache(go.GetComponent<IntroScreenButton>(),url,null,string.Empty,appName,urlMarket);
	}
}
