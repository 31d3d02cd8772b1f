/*
 * A Unity MonoBehaviour base for shell menu screens. Subclasses override the empty virtual hooks
 * for setup, entering, leaving, back handling and refreshing. Public fields link each menu to its
 * parent manager, controller and headers. The static helpers rewire every matching button
 * component under a GameObject to a new target, inactive children included.
 */
using UnityEngine;

public class ShellMenu : MonoBehaviour
{
    public ShellManager parent;
    public ControlStateController mainController;
    public ShellHeader header;
    public ShellHeader subHeader;
    public int sideMenuIndex;
    public int headerIndex;
    public int subHeaderIndex;

    public int State { get; set; }
    /// <summary>
    /// Read-only alias of mainController; assign the field to change what it returns.
    /// </summary>
    public ControlStateController Controller { get { return mainController; } }

    public virtual void Init() { }
    public virtual void OnEnter() { }
    public virtual void OnExit() { }
    public virtual bool OnBack() { return false; }
    public virtual void Refresh() { }

    public virtual void SetupMiscVariables() { }


    public static void SetForwardEventsTarget(GameObject original, GameObject target)
    {
        // The true argument includes inactive children, so buttons that are hidden now are rewired
        // as well.
        UIForwardEvents[] forwardButtons = original.GetComponentsInChildren<UIForwardEvents>(true);
        for (int i = 0; i < forwardButtons.Length; ++i)
        {
            forwardButtons[i].target = target;
        }
    }

    public static void SetButtonMessageTarget(GameObject original, GameObject target, object userParam)
    {
        // A null original is ignored and nothing is changed.
        if (original == null)
        {
            return;
        }

        UIButtonMessageWithParam[] buttons = original.GetComponentsInChildren<UIButtonMessageWithParam>(true);
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].target = target;
            buttons[i].userParam = userParam;
        }
    }

    /// <summary>
    /// Works like SetButtonMessageTarget, but also overwrites each button's functionName with the
    /// given name.
    /// </summary>
    public static void SetButtonMessageWithParamTarget(GameObject original, GameObject target, object userParam, string functionName)
    {
        if (original == null)
        {
            return;
        }

        UIButtonMessageWithParam[] buttons = original.GetComponentsInChildren<UIButtonMessageWithParam>(true);
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].target = target;
            buttons[i].userParam = userParam;
            buttons[i].functionName = functionName;
        }
    }
}
