/*
 * Fourteen product kinds with implicit values from zero, RemoveAd first.
 */
using Model;
using UnityEngine;
using UnityEngine.Purchasing;
using valnoVex;

public enum WordScapeProductType
{
    RemoveAd,
    Common1,
    Common2,
    Common3,
    Common4,
    Common5,
    Common6,
    SaleOn1,
    SaleOn2,
    SaleOn3,
    SaleOn4,
    BigSaleOn1,
    BigSaleOn2,
    BigSaleOn3
}
