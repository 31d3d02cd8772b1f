/*
 * A tween that shows its target while the factor is above zero and hides it at zero or below;
 * Awake starts the target hidden.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Activate Object")]
public class TweenActivateChildren : UITweener 
{
    public GameObject target;

    void Awake()
    {
        target.SetActive(false);
    }

	override protected void OnUpdate (float factor, bool isFinished)
    {
        if (factor > 0 && !target.activeSelf)
            target.SetActive(true);
        else
        if (factor <= 0 && target.activeSelf)
            target.SetActive (false);
    }
}
