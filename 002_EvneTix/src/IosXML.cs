/*
 * Inspector-held store settings: team ID, allowed-language flags, sku, version, translated name,
 * description and seven keywords, screenshot textures grouped by device size, and two parallel
 * lists of strings and ints. It has no behaviour, only serialized data.
 */
using UnityEngine;
using System.Collections.Generic;

public class IosXML : UnityEngine.MonoBehaviour {
	public string teamID = "YOUR_TEAM_ID";

	public bool[] languages_allowed;

	[Header("Config")]
	public int sku;
	public string version;
	public TranslatedString app_name;
	public TranslatedString descr;
	public bool mixedKeywords;

	[Header("Captures")]
	public Texture[] iphone4, iphone5, iphone6, iphone6Plus, iphoneX, ipad, ipadPro;

	[Header("Keywords")]
	public TranslatedString keyword1;
	public TranslatedString keyword2;
	public TranslatedString keyword3;
	public TranslatedString keyword4;
	public TranslatedString keyword5;
	public TranslatedString keyword6;
	public TranslatedString keyword7;

	public List<string> pathTranslates;
	public List<int> pathTranslatei;

}
