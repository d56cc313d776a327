/*
 * Meant to sit on a scroll view, but its Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroScreenPositionScrollView : MonoBehaviour
{
	void Start ()
	{
	}
}
