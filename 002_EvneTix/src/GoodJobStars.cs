/*
 * Shows a star rating by scaling in the first N star tweens with staggered sounds, and shortCut
 * jumps those stars to their end state.
 */
using UnityEngine;

public class GoodJobStars : MonoBehaviour
{
	public TweenScaleUI[] stars;
	public float soundDelay;

	private int _stars;
	
	public void hideStars()
	{
		for (int i = 0; i < stars.Length; i++)
			stars[i].setToStart();
	}
	
	public void setStars(int value)
	{
		_stars = value;
		
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].setToStart();
			
			// For example, value 2 plays stars 0 and 1 with sounds at 0 and soundDelay seconds,
			// while star 2 stays at its start.
			if (value > i)
			{
				stars[i].playForward();
				SoundManager.Instance.PlaySound(SoundManager.Instance.starSounds[i], i * soundDelay);
			}
		}
	}
	
	public void shortCut()
	{
		for (int i = 0; i < stars.Length; i++)
			if (_stars > i)
			{
				stars[i].setToEnd();
				SoundManager.Instance.StopSound(SoundManager.Instance.starSounds[i]);
			}
	}
}
