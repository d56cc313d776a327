/*
 * Sets a Text caption once, in Awake, to a "more games from" phrase chosen by the device's system
 * language.
 */
using UnityEngine;
using UnityEngine.UI;


public class MoreGamesFromLabel : MonoBehaviour
{
	/// <summary>
	/// Awake runs before the first frame is drawn, so the localized caption is in place when the
	/// label first appears; nothing else in this class changes the text afterwards.
	/// </summary>
	void Awake()
	{
		SystemLanguage l = Application.systemLanguage;
		// A Text component must be on the same GameObject; if it isn't, GetComponent gives null
		// and the assignment in whichever case matches throws.
		Text moreGameText = this.GetComponent<Text>();
		
		switch(l)
		{
		// English is named explicitly although the default case writes the same phrase.
		case SystemLanguage.English:
			{
				moreGameText.text = "More Games from";
			}
			break;
			
		case SystemLanguage.French:
			{
				moreGameText.text = "Plus de jeux de";
			}
			break;
			
		case SystemLanguage.Spanish:
			{
				moreGameText.text = "Mas juegos de";
			}
			break;
			
		case SystemLanguage.Japanese:
			{
				moreGameText.text = "他のゲーム";
			}
			break;
			
		// Chinese and ChineseSimplified both get the simplified phrase; ChineseTraditional has its
		// own traditional spelling.
		case SystemLanguage.Chinese:
			{
				moreGameText.text = "更多游戏";
			}
			break;
			
		case SystemLanguage.ChineseSimplified:
			{
				moreGameText.text = "更多游戏";
			}
			break;
			
		case SystemLanguage.ChineseTraditional:
			{
				moreGameText.text = "更多遊戲";
			}
			break;
			
		case SystemLanguage.Korean:
			{
				moreGameText.text = "더 많은 게임";
			}
			break;
			
		case SystemLanguage.Portuguese:
			{
				moreGameText.text = "Mais Jogos de";
			}
			break;
			
		case SystemLanguage.Lithuanian:
			{
				moreGameText.text = "Daugiau žaidimų iš";
			}
			break;
			
		case SystemLanguage.Italian:
			{
				moreGameText.text = "Altri Giochi da";
			}
			break;
			
		case SystemLanguage.Czech:
			{
				moreGameText.text = "Další hry z";
			}
			break;
			
		case SystemLanguage.German:
			{
				moreGameText.text = "Mehr Spiele aus";
			}
			break;
			
		case SystemLanguage.Polish:
			{
				moreGameText.text = "Więcej gier z";
			}
			break;
			
		case SystemLanguage.Norwegian:
			{
				moreGameText.text = "Flere spill fra";
			}
			break;
			
		case SystemLanguage.Russian:
			{
				moreGameText.text = "Больше игр из";
			}
			break;
			
		case SystemLanguage.SerboCroatian:
			{
				moreGameText.text = "Више од игре";
			}
			break;
			
		case SystemLanguage.Danish:
			{
				moreGameText.text = "Flere spil fra";
			}
			break;
			
		case SystemLanguage.Romanian:
			{
				moreGameText.text = "Mai multe jocuri de la";
			}
			break;
			
		case SystemLanguage.Swedish:
			{
				moreGameText.text = "Fler spel från";
			}
			break;
			
		case SystemLanguage.Turkish:
			{
				moreGameText.text = "Den fazla oyun";
			}
			break;
			
		case SystemLanguage.Finnish:
			{
				moreGameText.text = "Lisää pelejä";
			}
			break;
			
		case SystemLanguage.Indonesian:
			{
				moreGameText.text = "Lebih dari games";
			}
			break;
			
		case SystemLanguage.Greek:
			{
				moreGameText.text = "Περισσότερα παιχνίδια από";
			}
			break;
			
		case SystemLanguage.Thai:
			{
				moreGameText.text = "เกมอื่น ๆ";
			}
			break;
		// Every language without its own case, including SystemLanguage.Unknown, falls back to the
		// English phrase, so the label is never left with its prefab text.
		default :
			{
				moreGameText.text = "More Games from";
			}
			break;
		}
	}
}
