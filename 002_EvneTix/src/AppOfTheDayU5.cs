/*
 * Picks and shows a promoted app icon through a single persistent component. Start and OnEnable
 * pass the NOAPPOFDAY marker to AppOfTheDayReady, which schedules a delayed request. A parameter
 * string with four §-separated parts instead sets the icon URL, id and click URL and starts the
 * icon load. getIconByFile is a local path: it reads a weighted app list from a cached file or a
 * bundled resource, draws one app by weight and loads its icon. Each loaded texture goes to
 * onloaded subscribers and is kept so that later subscribers still get it, and Clicked opens the
 * stored click URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class AppOfTheDayU5 : MonoBehaviour
{
	static AppOfTheDayU5 instance = null;
	public static AppOfTheDayU5 Instance
	{
		get
		{
			if(instance == null) // si l'instance n'existe pas
			{
				// on essai de la trouver dans la scene (qui est surement recreee a laide du prefab appoftheday
				AppOfTheDayU5[] ins = GameObject.FindObjectsOfType<AppOfTheDayU5>();
				// Only objects without a parent qualify, and if several exist the last one in the
				// array wins.
				foreach(AppOfTheDayU5 i in ins)
				{
					if(!i.transform.parent)
					{
						instance = i;
					}
				}
			}
			if(instance == null)
			{
				// on la fabrique a nouveau si elle n'existe pas
				GameObject go = new GameObject();
				instance = go.AddComponent<AppOfTheDayU5>();
				go.name = "App Of Day Manager";
			}
			// This runs on every access, so whichever object ends up as the instance is kept
			// across scene loads.
			DontDestroyOnLoad(instance);
			return instance;
		}
	}

	/// <summary>
	/// Holds the last loaded icon so addOnLoaded can hand it straight to late subscribers.
	/// </summary>
	Texture texture;
	
	public event Action<Texture> onloaded = delegate(Texture t) { /* do nothing */ };
	
	public GameObject target;      //If target not null and there is a callback, call the callback of the target when Ad is loaded
	public string callback; 

	public void addOnLoaded(Action<Texture> on)
	{
		onloaded += on;
		// A texture that is already loaded is delivered at once, so subscribing after the load
		// still works.
		if(texture)
		{
			on(texture);
		}
	}
	
	/// <summary>
	/// Shared by getIconByFile and askAppOfDayAgain; OnEnable resets it to zero.
	/// </summary>
	int getTryCount = 0;
	
	string url = String.Empty;
	string url2click = String.Empty;
	string idAppOfDay = String.Empty;
	
	class AppOfTheDayItem
	{
		public string Icon;
		public string PackageName;
		public string AppName;
		public string AppStoreID;
		public int Weight;
		/// <summary>
		/// WeightStart and WeightEnd hold the item's cumulative range, filled in getIconByFile
		/// before the weighted draw.
		/// </summary>
		public int WeightStart;
		public int WeightEnd;
		
		public AppOfTheDayItem(string icon,string packageName, string appName,string appStoreID,int weigth)
		{
			Icon = icon;
			PackageName = packageName;
			AppName = appName;
			AppStoreID = appStoreID;
			Weight = weigth;
		}
	}
	
	IEnumerator loadAppListFromWeb()
	{
		WWW www = new WWW("http://api.appcatalog.example/ios/appofdayios.txt");
		yield return www;
		if(www.error == null)
		{
			string file = www.text;
			// On success the list overwrites the cached file that getIconByFile reads next time;
			// on error the old file is left in place.
			File.WriteAllText(Application.persistentDataPath + "/appofdayios",file);
		}
	}
	
	void Start()
	{
		// A duplicate removes only this component and leaves its GameObject in place.
		if(Instance != this)
		{
			Destroy(this);
			return;
		}
		if(!gameObject) return;
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void AppOfTheDayReady(string AppOfDayParams)
	{
		if(AppOfDayParams == "NOAPPOFDAY")
		{
			StartCoroutine(askAppOfDayAgain());	
		}
		else
		{
			// The first of the four parts is ignored; then come the icon URL, the app id and the
			// click URL. A string with any other count is dropped and nothing loads.
			string[] parms = AppOfDayParams.Split("§".ToCharArray());
			if(parms.Length == 4)
			{
				url = parms[1];
				idAppOfDay = parms[2];
				url2click = parms[3];
				StartCoroutine(loadAppOfTheDayIcon(url));
			}
		}
	}
	
	private void getIconByFile()
	{
		getTryCount++;
		// Caps the recursion below: a bad cached file is deleted, the second pass falls back to
		// the bundled resource, and a third call returns at once.
		if(getTryCount > 2)
		{
			return;
		}
		List<AppOfTheDayItem> apps = new List<AppOfTheDayItem>();
		
		if(File.Exists(Application.persistentDataPath + "/appofdayios"))
		{
			string read = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
			string[] lines = read.Split("\n".ToCharArray());
			if(lines.Length < 3) //proteger file corrompu
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIconByFile();
				return;
			}
			for(int i =0;i<lines.Length;i++)
			{
				if(lines[i] != string.Empty)
				{
					string[] cols = lines[i].Split(";".ToCharArray());
					// Columns are package, name, store id, icon and weight. Lines with another
					// count are skipped, and a non-numeric weight makes int.Parse throw.
					if(cols.Length == 5)
					{
						apps.Add(new AppOfTheDayItem(cols[3],cols[0],cols[1],cols[2],int.Parse(cols[4])));
					}
				}
			}
			if(apps.Count == 0)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIconByFile();
				return;
			}
		}
		else
		{
			TextAsset read = (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
			string[] lines = read.text.Split("\n".ToCharArray());
			for(int i =0;i<lines.Length;i++)
			{
				if(lines[i] != string.Empty)
				{
					string[] cols = lines[i].Split(";".ToCharArray());
					if(cols.Length == 5)
					{
						apps.Add(new AppOfTheDayItem(cols[3],cols[0],cols[1],cols[2],int.Parse(cols[4])));
					}
				}
			}
		}
		string currentPackage = PluginScript.Instance.getPName();
		// Takes the current app's package, as reported by PluginScript.Instance.getPName, out of
		// the draw.
		apps = apps.FindAll(x => x.PackageName != currentPackage);
		
		// ajout weight
		int totalweight = 0;
		for(int i = 0 ; i < apps.Count;i++)
		{
			apps[i].WeightStart = totalweight;
			totalweight += apps[i].Weight;
			apps[i].WeightEnd = totalweight;
		}
		
		AppOfTheDayItem selected = null;
		// The draw runs from 1 to totalweight inclusive. Weights 3 and 2 give ranges [0,3] and
		// [3,5], so draws 1-3 pick the first app and 4-5 the second; zero-weight items never
		// match.
		int index = UnityEngine.Random.Range(0,totalweight) + 1;
		for(int  i = 0 ; i < apps.Count;i++)
		{
			if(apps[i].WeightStart <= index && apps[i].WeightEnd >= index )
			{
				selected = apps[i];
				break;	
			}
		}	
		// Reached when all weights are zero: Range(0,0) yields 0, so the draw of 1 fits no range
		// and a uniform pick is made; an empty list would throw here.
		if(selected == null)	
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			selected = apps[UnityEngine.Random.Range(0,apps.Count)];
		}
		url2click = "http://itunes.apple.com/app/id"+selected.AppStoreID;
		StartCoroutine(loadAppOfTheDayIcon(selected.Icon));
		// Refreshes the cached list in the background for the next call.
		StartCoroutine(loadAppListFromWeb());
	}
	
	IEnumerator askAppOfDayAgain()
	{
		yield return new WaitForSeconds(1);		
		getTryCount++;
		// After more than 20 calls the counter resets to zero and no request is sent.
		if(getTryCount > 20)
		{
			getTryCount = 0;
		}
		else
		{
			AndroidPlugin.Zalrivia.sendAppOfTheDay();
		}
	}
	
	void OnEnable()
	{
		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");
	}
	
	public void Clicked()
	{
		// The literal text "null" also counts as no link.
		if(url2click != string.Empty && url2click != "null")
		{
			AndroidPlugin.Zalrivia.logAppOfDayClick(idAppOfDay);	
			Application.OpenURL(url2click);
		}
	}
	
	IEnumerator loadAppOfTheDayIcon(string url)
	{
		string path = Application.persistentDataPath + "/imgcache/";
		if(!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);	
		}
		// The cache file name comes from Utils.ToHash of the URL, so each distinct icon URL gets
		// its own file.
		path = path + Utils.ToHash(url);
		if(File.Exists(path))
		{
			byte[] bytes = File.ReadAllBytes(path);
			Texture2D texture = new Texture2D(2,2,TextureFormat.ARGB32,false);
			texture.LoadImage(bytes);	
			// A cache hit notifies onloaded but not the target callback, which only the download
			// branch sends.
			onloaded(texture);	
			this.texture = texture;		
		}
		else
		{
			WWW www = new WWW(url);
			yield return www;
			if(www.error == null )
			{
				Texture2D downloaded = www.texture;
				if(downloaded != null)
				{
					// The raw downloaded bytes are cached, so the next load of this URL reads the
					// file instead.
					File.WriteAllBytes(path,www.bytes);						
					onloaded(downloaded);
					texture = downloaded;
					if(target != null && !string.IsNullOrEmpty(callback))
					{
						target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
