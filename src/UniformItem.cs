/*
 * Shows one uniform for sale. Set records the uniform, the ownership flag and an optional
 * callback, fills the ownership and price labels from the configured cost for the uniform's type,
 * and paints home and away previews through two UniformView components. A click passes the uniform
 * to the callback only when it is not already owned.
 */
using System;
using UnityEngine;

public class UniformItem : MonoBehaviour
{

    public UILabel name;
    public UILabel price;
    public UILabel priceUnits;
    public UILabel own;

    public UniformView HomeUniformView;
    public UniformView AwayUniformView;

    private Uniform _uniform;
    private Action<Uniform> _action;
    private bool _alreadyOwn = false;

    public void Set(Uniform uniform, bool alreadyOwn, Action<Uniform> action = null)
    {
        _uniform = uniform;
        _action = action;
        _alreadyOwn = alreadyOwn;

        if (own != null)
        {
            if (_alreadyOwn)
            {
                own.text = "Own";
            }
            else
            {
                own.text = string.Empty;
            }
        }

        // The cost entry is looked up by uniform type. The price comes from GetPriceForUser, and
        // the units label shows the name of the currency enum value.
        UniformCost curUniformCost = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(uniform.Type);
        if (price != null)
        {
            price.text = curUniformCost.GetPriceForUser().ToString();
        }
        if (priceUnits != null)
        {
            priceUnits.text = curUniformCost.PriceCurrencyType.ToString();
        }

        if (HomeUniformView != null)
        {
            HomeUniformView.Set(uniform.HomeUniform);
        }

        if (AwayUniformView != null)
        {
            AwayUniformView.Set(uniform.VisitingUniform);
        }
    }

    public void ClickAction()
    {
        // Owned uniforms ignore clicks, and so does an item set up with the default null callback.
        if (_action != null && !_alreadyOwn)
        {
            _action.Invoke(_uniform);
        }
    }
}
