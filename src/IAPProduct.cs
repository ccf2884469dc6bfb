using System;

/// <summary>
/// One pack of the shop, by its store id.
/// </summary>
[Serializable]
public class IAPProduct
{
    public string idProduct;
}
