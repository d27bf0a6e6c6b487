/*
 * Copies the current audio and push settings onto the toggles when opened, and passes each toggle
 * change straight to AudioManager or RemoteNotifications, so the dialog keeps no state of its own.
 * Language buttons pass a LanguageCode member name, then UpdateILocalize is called after the
 * switch. OnLanguageSwitch fills every label from the Popups table and also runs on open, so the
 * texts match the current language from the start.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's settings: music, sound and push toggles and the language buttons.
/// </summary>
public class SettingsDialog : BaseDialog, ILocalize
{
    [SerializeField]
    private Toggle _musicToggle;

    [SerializeField]
    private Toggle _soundToggle;

    [SerializeField]
    private Toggle _pushesToggle;

    [SerializeField]
    private TextMeshProUGUI _titleText;

    [SerializeField]
    private TextMeshProUGUI _musicText;

    [SerializeField]
    private TextMeshProUGUI _soundText;

    [SerializeField]
    private TextMeshProUGUI _pushesText;

    [SerializeField]
    private TextMeshProUGUI _languageText;

    protected override void OnOpen(params object[] param)
    {
        // Setting isOn raises the toggle's onValueChanged when the value differs, so any handler
        // wired to it receives the stored value again.
        _musicToggle.isOn = AudioManager.Instance.IsMusicOn();
        _soundToggle.isOn = AudioManager.Instance.IsSoundOn();
        _pushesToggle.isOn = RemoteNotifications.Instance.IsPushesEnabled();
        OnLanguageSwitch();
    }

    public void OnMusicToggle(bool value)
    {
        AudioManager.Instance.SwitchMusic(value);
    }

    public void OnSoundToggle(bool value)
    {
        AudioManager.Instance.SwitchSound(value);
    }

    public void OnPushesToggle(bool value)
    {
        RemoteNotifications.Instance.SetPushesEnabled(value);
    }

    public void OnLanguageButtonClick(string language)
    {
        // The button's string must match a LanguageCode member name exactly, including case; any
        // other text makes Enum.Parse throw.
        Language.SwitchLanguage((LanguageCode)Enum.Parse(typeof(LanguageCode), language));
        LocalizationUtils.UpdateILocalize();
    }

    public void OnLanguageSwitch()
    {
        _titleText.text = Language.Get("Settings.Title", "Popups");
        _musicText.text = Language.Get("Settings.Music", "Popups");
        _soundText.text = Language.Get("Settings.Sound", "Popups");
        _pushesText.text = Language.Get("Settings.Notifications", "Popups");
        _languageText.text = Language.Get("Settings.Language", "Popups");
    }
}
