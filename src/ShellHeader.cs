/*
 * Header for a shell screen that holds its ShellManager, exposes its controller through
 * Controller, and keeps paired tab visuals; Init, OnEnter and OnExit are empty hooks for
 * subclasses.
 */
using UnityEngine;

public class ShellHeader : MonoBehaviour 
{
    #region Inspector

    public ShellManager parent;

    public ControlStateController mainController;

    public GameObject[] TabForegrounds;
    public GameObject[] TabInactiveStates;
    #endregion

    #region Public methods

    public ControlStateController Controller
    {
        get
        {
            return mainController;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    /// <summary>
    /// Every tab is first reset to its inactive look, then only the requested one is highlighted.
    /// An index outside either array leaves all tabs inactive, so -1 clears the highlight.
    /// </summary>
    public virtual void SetActiveTabIndex(int index)
    {
        foreach(GameObject go in TabForegrounds)
        {
            go.SetActive(false);
        }
        
        foreach (GameObject go in TabInactiveStates)
        {
            go.SetActive(true);
        }

        if (index >= 0 && index < TabForegrounds.Length && index < TabInactiveStates.Length)
        {
            TabForegrounds[index].SetActive(true);
            TabInactiveStates[index].SetActive(false);
        }
    }
    #endregion
}
