/*
 * Builds share parameters from per-type share settings. The native variant uses the current
 * language, the share URI format and "Common". The social variant uses an empty format and
 * "Facebook", and its language defaults to the current one.
 */
using System.Linq;
using UnityEngine;

public class SocialSettings : ScriptableObject
{
	public string FBWebGLLink;
	public bool DisableFBSharing;
	public string shareUriFormat;

	[SerializeField]
	public SocialShareSettings[] _shareSettings;

	public string _signKey = "<sign-key>";

	public SocialShareSettings GetSocialShareSettings(SocialShareType type)
	{
		// Returns null when no entry has the type, and that null is passed on to
		// SocialShareParams.
		return _shareSettings.FirstOrDefault(x => x.type == type);
	}

	public SocialShareParams GetNativeShareParams(SocialShareType type, string id)
	{
		return new SocialShareParams(GetSocialShareSettings(type), id, Language.CurrentLanguage(), _signKey, shareUriFormat, "Common");
	}

	public SocialShareParams GetSocialShareParams(SocialShareType type, string id)
	{
		return GetSocialShareParams(type, id, Language.CurrentLanguage());
	}

	public SocialShareParams GetSocialShareParams(SocialShareType type, string id, LanguageCode langCode)
	{
		return new SocialShareParams(GetSocialShareSettings(type), id, langCode, _signKey, string.Empty, "Facebook");
	}
}
