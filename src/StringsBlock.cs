using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// Save block of string lists: received mails, scheduled FUEs and applied progress fixes.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<StringsBlock>))]
public class StringsBlock
{
    [ExtendedDataMember("m")]
    public List<string> Mails = new List<string>();

    [ExtendedDataMember("sf")]
    public List<string> ScheduledFUEs = new List<string>();

    [ExtendedDataMember("f")]
    public List<string> Fixes = new List<string>();

    /// <summary>
    /// Lists missing from an old save are created empty.
    /// </summary>
    public void Fix()
    {
        if (Mails == null)
        {
            Mails = new List<string>();
        }
        if (ScheduledFUEs == null)
        {
            ScheduledFUEs = new List<string>();
        }
        if (Fixes == null)
        {
            Fixes = new List<string>();
        }
    }
}
