/*
 * Confirms a uniform purchase by showing fixed headings, the uniform's ID and views of its home
 * and visiting looks, and stores a callback for the OK button.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogUniformPurchased : UIDialog
{
    public UILabel _title;
    public UILabel _youGot;
    public UILabel _itemInfo;
    public UniformView HomeUniformView;
    public UniformView VisitingUniformView;

    Action<bool> _okAction;

    public void Set(Uniform uniform, Action<bool> okAction)
    {
        if (_title != null)
        {
            _title.text = Strings.GetString("UNIFORM PURCHASED!");
        }

        if (_youGot != null)
        {
            _youGot.text = Strings.GetString("You Got:");
        }

        if (_itemInfo != null)
        {
            _itemInfo.text = uniform.ID;
        }

        if (this.HomeUniformView != null)
        {
            this.HomeUniformView.Set(uniform.HomeUniform);
        }
        if (this.VisitingUniformView != null)
        {
            this.VisitingUniformView.Set(uniform.VisitingUniform);
        }

        _okAction = okAction;
    }

    /// <summary>
    /// Reports true to the stored callback if there is one, then plays the slide sound and closes
    /// the dialog.
    /// </summary>
    public void OKAction()
    {
        if (_okAction != null)
        {
            _okAction(true);
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }
}
