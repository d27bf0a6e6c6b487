/*
 * String extension that strips suffixes from a bundle name to get the name used for loading.
 */
using System.Text.RegularExpressions;

public static class BundlesUtils
{
	private static Regex _regex = new Regex("~.+");
    private static Regex _regexAndroidCompression = new Regex(@"\^.+");

    /// <summary>
    /// Cuts everything from the first tilde, then from the first caret: "map~hd^x" becomes "map".
    /// </summary>
    public static string RemoveBundleVariant(this string bundleName)
	{
        string loadingBundleName = _regex.Replace(bundleName, string.Empty);
        loadingBundleName = _regexAndroidCompression.Replace(loadingBundleName, string.Empty);
        return loadingBundleName;
	}
}
