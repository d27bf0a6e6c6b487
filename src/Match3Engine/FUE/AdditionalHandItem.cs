/*
 * Marker subclass of AdditionalItem that adds no members or behaviour.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    public class AdditionalHandItem : AdditionalItem
    {
    }
}
