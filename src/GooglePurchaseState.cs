/*
 * Serializable purchase states; with no explicit values, PURCHASED is 0, CANCELED 1 and REFUNDED
 * 2.
 */
using System;

[Serializable]
public enum GooglePurchaseState
{
    PURCHASED ,
    CANCELED ,
    REFUNDED
}
