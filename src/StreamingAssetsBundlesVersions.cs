/*
 * Asset storing a list of bundle version entries and a bundle list kept as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class StreamingAssetsBundlesVersions : ScriptableObject
{
	public List<BundleVersion> versions;

	public string bundleListText;

	public StreamingAssetsBundlesVersions()
	{
	}
}
