/*
 * Inspector attribute that marks a string as an asset reference, optionally with an expected type;
 * neither constructor sets m_warning.
 */
using System;
using UnityEngine;

public class AssetReferenceAttribute : PropertyAttribute
{
    #region Public Properties

    public Type type;
    public bool m_warning;

    #endregion

    #region Public Methods

    public AssetReferenceAttribute(){}
    public AssetReferenceAttribute(Type type)
    {
        this.type = type;
    }

    #endregion
}
