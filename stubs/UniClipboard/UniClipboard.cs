// Stand-in for the UniClipboard plugin (not the real package): the clipboard is a text kept in the process.
public static class UniClipboard
{
    private static string _text = string.Empty;

    public static void SetText(string text)
    {
        _text = text ?? string.Empty;
    }

    public static string GetText()
    {
        return _text;
    }
}
