/*
 * Presents up to four caller-defined strategy buttons with their titles and callbacks, plus steal,
 * bunt and pinch-hit options that flags show or hide. Each button handler first asks the HUD
 * controller whether the click may proceed. If it is refused, nothing runs and the dialog stays
 * open; otherwise the stored callback runs and the dialog closes.
 */
using System;

public class DialogChooseStrategy : UIDialog 
{
	public UILabel titleLabel;
	public UILabel text1Label;
	public UILabel text2Label;
	public UILabel strategy1Label;
	public UILabel strategy2Label;
	public UILabel strategy3Label;
	public UILabel strategy4Label;

	
	public UnityEngine.GameObject stealOption;
	public UnityEngine.GameObject buntOption;
	public UnityEngine.GameObject pinchHitOption;
	
	System.Action strategy1action;
	System.Action strategy2action;
	System.Action strategy3action;
	System.Action strategy4action;
	
	public void Setup(string _title, string _text1, string _text2, string _strategy1title, System.Action _strategy1action, string _strategy2title, System.Action _strategy2action, string _strategy3title, System.Action _strategy3action, string _strategy4title, System.Action _strategy4action, bool showSteal, bool showBunt, bool showPinchHit)
	{
		if (titleLabel != null)
			titleLabel.text = _title;

		if (text1Label != null)
			text1Label.text = _text1;

		if (text2Label != null)
			text2Label.text = _text2;

	    if (strategy1Label != null)
			strategy1Label.text = _strategy1title;
			
		if (strategy2Label != null)
			strategy2Label.text = _strategy2title;
			
		if (strategy3Label != null)
			strategy3Label.text = _strategy3title;
			
		if (strategy4Label != null)
			strategy4Label.text = _strategy4title;

		strategy1action = _strategy1action;
		strategy2action = _strategy2action;
		strategy3action = _strategy3action;
		strategy4action = _strategy4action;
		
		// Unlike the labels, stealOption, buntOption and pinchHitOption are used without null
		// checks, so all three must be assigned before Setup is called.
		if (showSteal)
		{
			stealOption.SetActive(true);
		}
		else
		{
			stealOption.SetActive(false);
		}
		if (showBunt)
		{
			buntOption.SetActive(true);
		}
		else
		{
			buntOption.SetActive(false);
		}
		if (showPinchHit)
		{
			pinchHitOption.SetActive(true);
		}
		else
		{
			pinchHitOption.SetActive(false);
		}
	}
	
	public void Strategy1Action()
	{
		// Returning here skips both the callback and Close, so a refused click leaves the dialog
		// and its stored actions unchanged.
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
			return;

		if (strategy1action != null)
			strategy1action();
        
		Close();
	}
	
	public void Strategy2Action()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
			return;

		if (strategy2action != null)
			strategy2action();
        
		Close();
	}
	
	public void Strategy3Action()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
			return;

		if (strategy3action != null)
			strategy3action();
        
		Close();
	}
	
	public void Strategy4Action()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
			return;

		if (strategy4action != null)
			strategy4action();
        
		Close();
	}
}
