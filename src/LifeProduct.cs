/*
 * An in-app product that adds its lifes count to LevelManager's health.
 */
using System;
using MyGame;
using UnityEngine;

[Serializable]
public class LifeProduct : InAppProduct
{

    public int lifes;
    public override ProductType productType
    {
        get { return ProductType.LIFE; }
    }

}
