/*
 * Asset that holds the build's environment choice, a major bundle version and a server URL.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnvironmentSettings", menuName = "Scriptable Objects/EnvironmentSettings")]
public class EnvironmentSettings : ScriptableObject 
{
	public GeneralSettings.Environment environment;
	public int majorBundleVersion;
	public string serverUrl;
}
