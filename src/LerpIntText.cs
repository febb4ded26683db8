using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts an integer text display from one value to another, optionally shown as "value/extra".
/// </summary>
public class LerpIntText : LerpBehaviour {
	
	[SerializeField]
	private Text _displayText;
	
	//lerp counter
	private int _from;
	private int _to;
	private int _current;
	
	//amount to extend
	private bool _displayExtra;
	private int _extraAmount;
	
	[SerializeField]
	private bool _useCustomFormat;
	[SerializeField]
	private string _customFormat = "{0}";
	
	//lerp to a new value
	public void LerpBetween(int from, int to)
	{
		_from = from;
		_to = to;
		LerpStart(0f);
	}
	
	public void LerpTo(int to)
	{
		// Starts from the number currently shown, so interrupting a count continues from where it
		// is.
		_from = _current;
		_to = to;
		LerpStart(0f);
	}
	
	public void SetTo(int to)
	{
		LerpReset();
		_from = to;
		_to = to;
		SetDisplay(to);
	}
	
	//set the text to a new value
	protected virtual void SetDisplay(int newValue)
	{
		if (_displayText == null) {
			return;
		}
		_current = newValue;
		
		string toDisplay;
		if (_useCustomFormat) {
			// A custom format gets the extra amount as {1} only when the extra display is on.
			toDisplay = _displayExtra ? string.Format(_customFormat, newValue, _extraAmount): string.Format(_customFormat, newValue);
		} else {
			toDisplay = _displayExtra ? string.Format("{0}/{1}", newValue, _extraAmount) : newValue.ToString();
		}
		
		_displayText.text = toDisplay;
	}
	
	protected override void LerpReset()
	{
		base.LerpReset();
		// Reset shows the end value and makes it the new start.
		SetDisplay(_to);
		_from = _to;
	}
	
	//every update interpolate between the two
		protected override void LerpUpdate(float progress)
	{
		base.LerpUpdate(progress);
		// The cast truncates towards zero, so counting 0 to 10 shows 9 until progress reaches 1.
		int interpolation = (int)Mathf.Lerp(_from, _to, progress);
		SetDisplay(interpolation);
	}
	
	//set the text to show the extra amount
	public void SetExtra(bool show, int amount = 0)
	{
		_displayExtra = show;
		// Takes effect on the next display update, not immediately.
		_extraAmount = amount;
	}
}
