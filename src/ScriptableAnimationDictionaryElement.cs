using System;

/// <summary>
/// A named scriptable animation of the animation dictionary.
/// </summary>
[Serializable]
public class ScriptableAnimationDictionaryElement : ScriptableObjectResourcesDictionary<ScriptableAnimation, ScriptableAnimationDictionaryElement>.Element
{
}
