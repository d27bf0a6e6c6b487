/*
 * Taps through the settings window, toggling music and sound and switching the language there and
 * back. It also checks that the back key in the garden asks before quitting.
 */
using Xunit;

// The settings window, and quitting with the back key.
public class SettingsTests
{
    [Fact]
    public void SettingsSwitchMusicSoundAndLanguage()
    {
        using var user = new User();
        user.Tap("Settings");
        Assert.Contains("\"Settings\"", user.Look());

        user.Tap("Music");
        user.Tap("Sound");
        Assert.False(AudioManager.Instance.IsMusicOn());
        Assert.False(AudioManager.Instance.IsSoundOn());
        // The screen is captured while the game is in Russian and only checked after switching
        // back, so the English labels must return as well.
        user.Tap("RU");
        string screen = user.Look();
        user.Tap("EN");

        Assert.Contains("\"Настройки\"", screen);
        Assert.Contains("\"Полно\"", screen);
        Assert.Contains("\"Full\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void BackThenAcceptQuits()
    {
        using var user = new User();
        user.Back();
        Assert.Contains("\"Do you really want to leave the garden?\"", user.Look());

        user.Tap("Quit");

        Assert.True(user.Host.HasQuit);
        Assert.Empty(user.Exceptions);
    }
}
