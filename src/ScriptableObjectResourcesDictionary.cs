using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary asset of scriptable objects by name.
/// </summary>
public class ScriptableObjectResourcesDictionary<TObject, TElement> : ScriptableObject
    where TObject : ScriptableObject
    where TElement : ScriptableObjectResourcesDictionary<TObject, TElement>.Element
{
    [Serializable]
    public class Element
    {
        public string name;
        public TObject value;
    }

    public List<TElement> elements = new List<TElement>();
}
