/*
 * Models purchasable products. A hold product carries a holds count and always reports the HOLD
 * product type.
 */
using System;
using UnityEngine;

public abstract class InAppProduct
{
    public abstract ProductType productType { get; }
}

[Serializable]
public class HoldProduct : InAppProduct
{
    public int holds;
    public override ProductType productType
    {
        get
        {
            return ProductType.HOLD;
        }
    }
}
