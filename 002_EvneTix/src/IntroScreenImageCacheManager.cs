using System;
using System.IO;
using System.Text;
using System.Collections;
using UnityEngine;

public class IntroScreenImageCacheManager : MonoBehaviour
{
	static IntroScreenImageCacheManager instance;
	
	public static IntroScreenImageCacheManager Instance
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
			Debug.Log("Destroy ImageCacheManager instance !");
		}
		else 
		{
			instance = this;
		}
	}
	
	public string getFilename(string url)
	{
		return Txt2Alphanumeric(url);
	}
	
	public bool isUrlInCache(string url)
	{
		string filename = getFilename(url);
		if(filename == string.Empty)
			return false;

		return File.Exists(Application.persistentDataPath + "/imgcache/" + filename);
	}


	public void saveImageCache(string url, byte[] b)
	{
		if(b.Length == 0)
		{
			Debug.LogError("Photo vide");
			return;
		}

		if(!Directory.Exists(Application.persistentDataPath+"/imgcache/"))
		{
			Directory.CreateDirectory(Application.persistentDataPath+"/imgcache/");
		}

		WriteFully(Application.persistentDataPath+"/imgcache/"+getFilename(url),b);
	}
	
	public void getImageCache(IntroScreenButton obj,string url, GameObject targetNotify, string callbackFunction, string appName, string urlMarket)
	{
				#if !UNITY_WEBPLAYER
				StartCoroutine(getImageCacheCoroutine(obj,url, targetNotify, callbackFunction, appName, urlMarket));
				#else
				Debug.Log("WEBPLAYER");
				#endif
		return;
	}

	IEnumerator getImageCacheCoroutine(IntroScreenButton obj,string url,  GameObject targetNotify,string callbackFunction, string appName, string urlMarket)
	{				
		byte[] imgBytes = null;
		if(string.IsNullOrEmpty(url))
		{
			imgBytes = new byte[0];
		}

		if(isUrlInCache(url))
		{
			string filename = getFilename (url);
			if(filename == string.Empty)
				imgBytes = new byte[0];
				
			using (FileStream input = File.OpenRead(Application.persistentDataPath + "/imgcache/" + filename))
				imgBytes = ReadFully(input);
			
			if(targetNotify != null)
			{
				targetNotify.SendMessage(callbackFunction, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			WWW www = new WWW(url);
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				Texture2D texture = www.texture;
				imgBytes = texture.EncodeToPNG();
				Destroy(texture);
				saveImageCache(url,imgBytes);
			}
			else
			{
				Debug.LogError("Erreur réseau, pas d'image !");
				imgBytes = new byte[0];
			}
		}

		
		if(imgBytes.Length > 10)
		{
			obj.setImageAndLabelInList(imgBytes,appName,urlMarket);
		}
		else
		{
			obj.setImageAndLabelInList(null,appName,urlMarket);
		}
	}
	
	public static byte[] ReadFully (Stream input)
	{
		byte[] buffer = new byte[16*1024];
		int read;
		using (MemoryStream ms = new MemoryStream())
		{
			while ((read = input.Read (buffer, 0, buffer.Length)) > 0)
			{
				ms.Write (buffer, 0, read);
			}
			return ms.ToArray ();
		}
	}
	
	public static void WriteFully(string path,byte[] bytes)    
	{        
		using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
		{
			fs.Write (bytes, 0, bytes.Length);
		}
	}
	
	public static string Txt2Alphanumeric(string Text)
	{
		if (Text == null)
			return string.Empty;

		System.Text.StringBuilder Buffer = new System.Text.StringBuilder();
		const string CHARS = "abcdefghijklmnopqrstuvwxyz1234567890";
		if (Text != null)
		{
			String strtrim = Text.Trim().ToLower();  
			//Check all the chars and append it to a string 
			foreach(char c in strtrim)
			{
				if (CHARS.Contains(c.ToString()))
				{
					Buffer.Append(c);
				}
			}
		}
		//Returning the string built 
		return Buffer.ToString();
	} 
}
