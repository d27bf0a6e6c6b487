/*
 * Orders offers by descending priority: x with priority 5 and y with 2 gives -3, which places x
 * first.
 */
using System.Collections.Generic;

public class SpecialOffersComparer : IComparer<SpecialOffer>
{
    public int Compare(SpecialOffer x, SpecialOffer y)
    {
        return y.Priority - x.Priority;
    }
}
