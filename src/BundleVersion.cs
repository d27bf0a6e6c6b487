/*
 * Serializable name and integer version pair for one bundle.
 */
using System;

[Serializable]
public class BundleVersion
{
    public string name;

    public int version;
}
