/*
 * Plain data for one building skin: its index, price, purchase flags and sprite names.
 */
using System;

public class BuildingSkinOption
{
    public string BuildingId;
    public int Index;
    public string Name;
    public int Price;
    public bool Purchased;
    public bool NotPurchasable;
    public string UISprite;
    public string GameworldSprite;
}
