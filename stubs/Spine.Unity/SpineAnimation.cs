// Stand-in for Spine's Unity runtime (not the real SDK): marks a string field as an animation name.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }
}
