using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card that opens and closes a day: show() brings in the day title ("Training" on day 0),
/// show(false) the end-of-day message. tweenIn brings the card in, tweenOut takes it away, and
/// the card turns off once tweenOut ends.
/// </summary>
public class DayMessage : MonoBehaviour
{
	public TweenControllerUI tweenIn;
	public TweenControllerUI tweenOut;
	public Text dayLabel;
	public GameObject startMessage;
	public GameObject endMessage;

	private void Awake()
	{
		// Added first, so the card is already off when GameUI's own tweenOut handlers run.
		tweenOut.onFinish += onTweenOutFinish;
	}

	public void show(bool dayStart = true)
	{
		gameObject.SetActive(true);

		startMessage.SetActive(dayStart);
		endMessage.SetActive(!dayStart);

		if (dayStart)
		{
			if (GameManager.currentDay == 0)
				dayLabel.text = TextManager.translate["res_training"];
			else
				dayLabel.text = TextManager.translate["res_gameday"].Replace("%1d", GameManager.currentDay.ToString());
		}

		tweenOut.setToStart();
		tweenIn.setToStart();
		tweenIn.playForward();
	}

	private void onTweenOutFinish()
	{
		gameObject.SetActive(false);
	}
}
