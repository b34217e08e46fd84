/*
 * Base class for shop items. It holds the shared fields and saves two values per product in
 * PlayerPrefs: the open state under "<type>_<ID>" and the upgrade count under
 * "<type>_levelAdditional_<ID>". Subclasses must set _productID and _productType before calling
 * Init, since both keys are built from them.
 */
using System;
using UnityEngine;

[Serializable]
public class DataProduct
{
    [SerializeField] protected string _productID;
    [SerializeField] protected string _name;
    [SerializeField] protected int _level;
    [SerializeField] protected int _priceInCoins;
    [SerializeField] protected int _priceInCrystals;
    [SerializeField] protected int _levelAdditional;
    /// <summary>
    /// These two fields are not serialized; Init restores them from PlayerPrefs instead.
    /// </summary>
    protected ProductTypeGame _productType;
    protected ProductStates _productState;

    public void Init()
    {
        // A missing key reads back as an empty string, which marks the first run: the product
        // starts Closed and that state is saved at once. A stored string is parsed back by its
        // name.
        string productState = PlayerPrefs.GetString(_productType + "_" + _productID);
        if (productState == string.Empty)
        {
            _productState = ProductStates.Closed;
            PlayerPrefs.SetString(_productType + "_" + _productID, _productState.ToString());
        }
        else
        {
            _productState = (ProductStates)Enum.Parse(typeof(ProductStates), productState);
        }

        _levelAdditional = PlayerPrefs.GetInt(_productType + "_levelAdditional_" + _productID);
    }

    public virtual void SetData(string name, int level, int priceInCoins, int priceInCrystals)
    {
        _name = name;
        _level = level;
        _priceInCoins = priceInCoins;
        _priceInCrystals = priceInCrystals;
    }

    public virtual void Open()
    {
        if (_productState != ProductStates.Opened)
        {
            _productState = ProductStates.Opened;
            PlayerPrefs.SetString(_productType + "_" + _productID, _productState.ToString());
        }
    }

    public string ProductID { get { return _productID; } }
    public ProductStates ProductState { get { return _productState; } }
    public string Name { get { return _name; } }
    public int Level { get { return _level; } }

    /// <summary>
    /// Each call adds one level on top of the base level and saves it. The subclasses' overridden
    /// prices use base level plus this count as the effective level.
    /// </summary>
    public void Upgrade()
    {
        _levelAdditional++;
        PlayerPrefs.SetInt(_productType + "_levelAdditional_" + _productID, _levelAdditional);
    }
    public int LevelAdditional { get { return _levelAdditional; } }

    public virtual int PriceInCoins { get { return _priceInCoins; } }
    public virtual int PriceInCrystals { get { return _priceInCrystals; } }
}
