/*
 * Shows an integer amount in the child Text2D found in Awake, so setValue must come after Awake.
 */
using UnityEngine;

public class MoneyCredit : MonoBehaviour
{
	public Align align;

	private Text2D _label;
	private bool _iconAtLeft;
	
	public enum Align
	{
		Left,
		Centered,
		Right
	}
	
	void Awake()
	{
		_label = GetComponentInChildren<Text2D>();
	}
	
	public void setValue(int value)
	{
		_label.text = value.ToString();
		refresh();
	}
	
	private void refresh()
	{
	}
}
