/*
 * Switches between a login icon and an achievements icon based on the social platform's visibility
 * and sign-in state. A click goes to the achievements screen when the player is signed in, and to
 * an authentication request otherwise.
 */
using UnityEngine;

public class GooglePlayButton : MonoBehaviour
{
	[SerializeField]
	private GameObject _loginIcon;
	[SerializeField]
	private GameObject _achievementsIcon;

	public void UpdateIcons()
	{
		var isButtonVisible = SocialServices.SocialServicesPlatform.IsGooglePlayButtonVisible();
		var isAuthenticated = SocialServices.SocialServicesPlatform.IsAuthenticated();

		_loginIcon.SetActive(isButtonVisible && !isAuthenticated);
		_achievementsIcon.SetActive(isButtonVisible && isAuthenticated);
	}

	public void OnGpButtonClick()
	{
		if (SocialServices.SocialServicesPlatform.IsAuthenticated())
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			SocialServices.SocialServicesPlatform.Authenticate(true);
		}
	}
}
