/*
 * One tile in the intro screen's list of other games; it shows a label and an icon, opens its
 * store link when clicked and reports the click back to DrarevioIntroScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScreenButton : MonoBehaviour {

	public Text label;
	public RawImage _text;
	
	public DrarevioIntroScreen.preHome.preHomeItem itemFromApi;

	public string urlClick = string.Empty;	

	public string pname = string.Empty;
	
	public void Clicked()
	{
		Debug.Log("click ! ");
		// urlClick stays empty until setImageAndLabelInList runs, so a tile whose icon hasn't
		// arrived yet ignores clicks.
		if(urlClick != string.Empty)
		{
			Application.OpenURL(urlClick);
			DrarevioIntroScreen.Instance.preHomeClick(itemFromApi);
		}
	}

	public void cleanImageAndLabelInList()
	{
		label.text = string.Empty;
		urlClick = string.Empty;
		_text.texture = null;
		if (loaded) Destroy(loaded);
	}

	public void setImageAndLabelInList(byte[] b,string text,string urlMarket)
	{
		label.text = text;
		if(b != null)
		{
			// LoadImage resizes the texture to the decoded image; the one loaded before is released.
			if (loaded) Destroy(loaded);
			Texture2D tex = new Texture2D(75,75,TextureFormat.ARGB32,false);
			tex.LoadImage(b);
			_text.texture = loaded = tex;
		}
		urlClick = urlMarket;
	}

	/// <summary>
	/// Only the texture this tile created itself, so that it can be destroyed when it is replaced
	/// or cleared.
	/// </summary>
	Texture2D loaded;
}
