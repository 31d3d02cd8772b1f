/*
 * Drives a UI panel through Inactive, BringIn, Active and Dismiss by playing NGUI tween groups
 * taken from this object and, optionally, its children. BringIn and Dismiss start a group of
 * tweens, and Update finishes the transition once those tweens stop, firing OnBringInComplete or
 * OnDismissComplete. The Immediate variants snap a group to its end instead. Anchors and colliders
 * gathered in Awake are toggled along the way, and LateUpdate switches the object off once it is
 * Inactive. Public entry points call Awake themselves if it has not run yet.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/ControlStateController")]
public class ControlStateController : MonoBehaviour
{
    /// <summary>
    /// Each UITweener's tweenGroup is matched against these two values to choose which tweens
    /// BringIn and Dismiss play.
    /// </summary>
    public int bringInTweenGroup = 2;
    public int dismissTweenGroup = 1;
	
    public System.Action<ControlStateController> OnBringInComplete;
    public System.Action<ControlStateController> OnDismissComplete;
    UITweener[] tweens;
    public bool findTweenersInChildren = true;
    public bool modifyActiveStateOfTweeners = true;
    public bool modifyActiveStateOfColliders = false;
    public bool modifyActiveStateOfAnchors = true;
    Collider[] colliders;
    UIAnchor[] anchors;

	public enum ControlState
	{
		Inactive,
		BringIn,
		Active,
		Dismiss
	}
	
	ControlState state;
	public ControlState State
	{
		get { return state; }
	}
	
	/// <summary>
	/// True while dismissing or fully inactive; BringIn only proceeds in these states and Dismiss
	/// only outside them, so repeated calls are ignored.
	/// </summary>
	public bool Dismissed()
	{
		return (state == ControlState.Dismiss || state == ControlState.Inactive);
	}
	
    void Awake()
    {
        UITweener[] parentTweens = GetComponents<UITweener>();
        UITweener[] childTweens = null;

        if (findTweenersInChildren)
        {
            childTweens = GetComponentsInChildren<UITweener>(true);
        }

        tweens = new UITweener[(parentTweens == null ? 0 : parentTweens.Length) + (childTweens == null ? 0 : childTweens.Length)];
        int tweenIdx = 0;

        if (parentTweens != null)
        for (int i=0;i<parentTweens.Length;i++)
        {
            tweens[tweenIdx++] = parentTweens[i];
        }

        if (childTweens != null)
        for (int i=0;i<childTweens.Length;i++)
        {
            tweens[tweenIdx++] = childTweens[i];
        }

        // On a fresh controller the bring-in and dismiss tweens are disabled, so they stay idle
        // until BringIn or Dismiss starts them.
        if (tweens != null && state == ControlState.Inactive)
        {
            foreach(var t in tweens)
            {
                if (t != null && t.tweenGroup == bringInTweenGroup || t.tweenGroup == dismissTweenGroup)
                    t.enabled = false;
            }
        }

        //kind of hackish - probably would be nicer just to add tweens via script and make sure they are all right
        foreach(var t in tweens)
        {
            // Update counts only Once-style tweens when it decides whether a transition is over,
            // so tweens in these groups are expected to use Once.
            if (t != null && t.tweenGroup == bringInTweenGroup || t.tweenGroup == dismissTweenGroup)
            {
                if (t.style != UITweener.Style.Once)
                    Debug.LogError(" UI TWEEN Style is not set to ONCE. \n Tweener Object name =  " + t.gameObject.name + " \n Root Game object name" + this.gameObject.name);
            }
        }

        if (modifyActiveStateOfAnchors)
        {
            anchors = GetComponentsInChildren<UIAnchor>(true);
            for (int i=0;i<anchors.Length;i++)
            {
                // The anchors are initialised here by hand, so they are set up even while
                // SetAnchorsActive keeps them disabled.
                anchors[i].Awake();
                anchors[i].Start();
            }
        }
        if (modifyActiveStateOfColliders)
        {
            colliders = GetComponentsInChildren<Collider>(true);
        }
    }

    void Update()
    {
        if (tweens != null)
        {
            // Despite its name, this flag becomes true while any Once tween is still enabled on an
            // active object; the transition below runs only when none is.
            var allTweensAreFinished = false;
            foreach(var t in tweens)
            {
                if (t != null && t.style == UITweener.Style.Once && t.enabled && t.gameObject.activeSelf && t.gameObject.activeInHierarchy)
                {
                    allTweensAreFinished = true;
                }
            }

            if (!allTweensAreFinished)
            {
                if (state == ControlState.Dismiss)
                {
                    state = ControlState.Inactive;
                    if (OnDismissComplete != null)
                        OnDismissComplete(this);
                }
                else if (state == ControlState.BringIn)
                {
                    // Ends the bring-in: anchors come back on, then the state and the callback are
                    // updated.
                    SetAnchorsActive(true);
                    state = ControlState.Active;
                    if (OnBringInComplete != null)
                        OnBringInComplete(this);
                }
            }
        }  
    }

    void LateUpdate()
    {      
        // Runs after Update, so a dismiss that completes this frame also hides the object in this
        // frame; the component then stays off until an entry point re-enables it.
        if (state == ControlState.Inactive)
        {
            if (modifyActiveStateOfTweeners)
                gameObject.SetActive(false);
            enabled = false;
        }
    }

    public void Init()
    {
        this.enabled = true;
        if (modifyActiveStateOfTweeners)
            gameObject.SetActive(true);

        if (tweens == null)
            Awake();

        SetAnchorsActive(true);

        // Runs this object's Update at once, so a pending transition can finish without waiting a
        // frame.
        SendMessage ("Update",SendMessageOptions.DontRequireReceiver);
    }

    public void BringInImmediate()
    {
        BringInImmediate(false);
    }

    public void BringInImmediate(bool refreshAnchors)
    {
        this.enabled = true;
        if (modifyActiveStateOfTweeners)
            gameObject.SetActive(true);

        if (tweens == null)
            Awake();

        // Jumps the bring-in tweens to their end but leaves the state at BringIn; the next Update
        // finds no running tweens, moves to Active and fires OnBringInComplete.
        SnapTweenGroup(bringInTweenGroup);
        SetAnchorsActive(true);
        SetCollidersActive(true);

        if (refreshAnchors)
            RefreshAnchors();

        state = ControlState.BringIn;
    }

    public void DismissImmediate()
    {
        this.enabled = true;

        if (tweens == null)
            Awake();

        SnapTweenGroup(dismissTweenGroup);
        SetAnchorsActive(false);
        SetCollidersActive(false);
        // Unlike Dismiss, this goes straight to Inactive and fires the callback here; LateUpdate
        // then hides the object.
        state = ControlState.Inactive;

        if (OnDismissComplete != null)
            OnDismissComplete(this);
    }

    public void BringIn()
    {
        if (!Dismissed())
            return;

        this.enabled = true;

        if (modifyActiveStateOfTweeners)
            gameObject.SetActive(true);

        if (tweens == null)
            Awake();

        StartTweenGroup(bringInTweenGroup);
        // Anchors stay off while the tweens animate, and Update turns them back on when the
        // bring-in ends.
        SetAnchorsActive(false);
        SetCollidersActive(true);

        state = ControlState.BringIn;
    }

    public void Dismiss()
    {
        if (Dismissed())
            return;

        this.enabled = true;

        if (tweens == null)
            Awake();

        // Interrupting a bring-in resets and disables its tweens, so they stop playing alongside
        // the dismiss tweens.
        if (state == ControlState.BringIn)
        {
            DisableTweenGroup(bringInTweenGroup);
        }

        StartTweenGroup(dismissTweenGroup);
        SetAnchorsActive(false);
        SetCollidersActive(false);

        state = ControlState.Dismiss;
    }

    void StartTweenGroup(int group)
    {
        foreach(var t in tweens)
        {
            if (t != null && t.tweenGroup == group)
            {
                // Plays forward, then Reset rewinds the tween so it starts from its beginning even
                // if it ran before.
                t.Play(true);
                t.Reset();
            }
        }
    }

    void SnapTweenGroup(int group)
    {
        foreach(var t in tweens)
        {
            if (t != null && t.tweenGroup == group)
            {
                t.Play(false);
                t.Reset();
                // Samples the tween at factor 1 as finished, applying its final values before it
                // is disabled.
                t.Sample(1,true,false);
                t.enabled = false;
            }
        }
    }

    public void DisableTweenGroup(int tweenGroup)
    {
        for (int i=0;i<tweens.Length;i++)
        if (tweens[i] != null && tweens[i].tweenGroup == tweenGroup)
        {
            if (tweens[i] != null)
                tweens[i].Reset();
            
            if (tweens[i] != null)
                tweens[i].enabled = false;
        }
    }

    void SetAnchorsActive(bool active)
    {
        if (modifyActiveStateOfAnchors)
        {
            foreach(var anchor in anchors)
            {
                if (anchor != null)
                    anchor.enabled = active;
            }
        }
    }

    void RefreshAnchors()
    {
        if (modifyActiveStateOfAnchors)
        {
            foreach(var anchor in anchors)
            {
                if (anchor != null)
                    anchor.SendMessage("Update");
            }
        }
    }

    void SetCollidersActive(bool active)
    {
        // colliders is filled in Awake only when modifyActiveStateOfColliders is set; otherwise
        // this method does nothing.
        if (colliders != null)
        {
            for (int i=0;i<colliders.Length;i++)
            {
                if (colliders[i] != null)
                    colliders[i].enabled = active;
            }
        }
    }
}
