/*
 * Shows a native privacy-policy dialog until the user accepts it, keeping the acceptance in a
 * PlayerPrefs flag, and then runs a callback. TryShowPrivacyPolicy chooses the new-user or
 * old-user localized title, button and body. It fills links into the body and passes everything to
 * ShowPrivacyPolicy. When the flag is already set, it calls back directly.
 */
using System;
using UnityEngine;

public static class PrivacyPolicyUtils
{
	private static string PLAYER_PREFS_IS_PRIVACY_POLICY_SHOWN = "privacy_policy_checked";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_NEW_USER = "PrivacyPolicy.Title.NewUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_OLD_USER = "PrivacyPolicy.Title.OldUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_NEW_USER = "PrivacyPolicy.Button.NewUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_OLD_USER = "PrivacyPolicy.Button.OldUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_BODY_NEW_USER = "PrivacyPolicy.Body.NewUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_BODY_OLD_USER = "PrivacyPolicy.Body.OldUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_NEW_USER = "PrivacyPolicy.LinkWord.NewUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_OLD_USER = "PrivacyPolicy.LinkWord.OldUser";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_MORE_BUTTON = "PrivacyPolicy.MoreButton";

	private static string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD1_OLD_USER = "PrivacyPolicy.LinkWord1.OldUser";

	/// <summary>
	/// Stored as the int 1 or 0; a missing key reads as 0, meaning not shown.
	/// </summary>
	private static bool IsPrivacyPolicyShown
	{
		get
		{
			return PlayerPrefs.GetInt(PLAYER_PREFS_IS_PRIVACY_POLICY_SHOWN, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(PLAYER_PREFS_IS_PRIVACY_POLICY_SHOWN, (!value) ? 0 : 1);
		}
	}

	public static void TryShowPrivacyPolicy(Action callbackOnShowen, bool isNewUser)
	{
		if (!IsPrivacyPolicyShown)
		{
			string title = Language.Get((!isNewUser) ? LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_OLD_USER : LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_NEW_USER);
			string secondButton = Language.Get((!isNewUser) ? LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_OLD_USER : LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_NEW_USER);
			string body = string.Empty;
			// Placeholder {0} receives the user-type link word and {1} the LinkWord1 text; both
			// are wrapped as anchors to the same policy page.
			body = string.Format(Language.Get((!isNewUser) ? LOCALIZATION_KEY_PRIVACY_POLICY_BODY_OLD_USER : LOCALIZATION_KEY_PRIVACY_POLICY_BODY_NEW_USER), PackingLink(Language.Get((!isNewUser) ? LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_OLD_USER : LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_NEW_USER), "https://www.privacy-policy.example/privacypolicy"), PackingLink(Language.Get(LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD1_OLD_USER), "https://www.privacy-policy.example/privacypolicy"));
			ShowPrivacyPolicy(title, body, secondButton, callbackOnShowen, isNewUser);
		}
		else
		{
			callbackOnShowen();
		}
	}

	public static void ShowPrivacyPolicy(string title, string body, string secondButton, Action callbackOnShowen, bool isNewUser)
	{
		MainNative.MainNativeController.ShowDialog(title, body, Language.Get(LOCALIZATION_KEY_PRIVACY_POLICY_MORE_BUTTON), secondButton, delegate(int x)
		{
			switch (x)
			{
			// The dialog is reopened before the page opens, so the user returns to it and must
			// still press button 1 to continue.
			case 0:
				ShowPrivacyPolicy(title, body, secondButton, callbackOnShowen, isNewUser);
				AppUtils.OpenLinkInNewTab("https://www.privacy-policy.example/privacypolicy");
				break;
			// Only this branch sets the flag and calls back, so the dialog keeps appearing on
			// later calls until it is accepted; other indices do nothing.
			case 1:
				IsPrivacyPolicyShown = true;
				callbackOnShowen();
				break;
			}
		});
	}

	/// <summary>
	/// Example: PackingLink("here", "u") returns "&lt;a href='u'&gt;here&lt;/a&gt;"; both inputs
	/// are concatenated as given.
	/// </summary>
	public static string PackingLink(string linkWord, string url)
	{
		return "<a href='" + url + "'>" + linkWord + "</a>";
	}
}
