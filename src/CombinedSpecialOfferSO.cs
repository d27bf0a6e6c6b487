/*
 * Holds one SpecialOfferSO per mini pack, and an index at or past the end falls back to the first
 * one.
 */
using UnityEngine;

public class CombinedSpecialOfferSO : SpecialOfferSO
{
    public SpecialOfferSO[] packs;

    public SpecialOfferSO GetPackSO(int index)
    {
        if (index < packs.Length)
            return packs[index];
        return packs[0];
    }
}
