using System.Xml;

/// <summary>
/// A reward attached to a mail, read from the mail's XML ("amount" attribute) and granted as a
/// standard reward.
/// </summary>
public abstract class MailRewardBase
{
    public int Amount { get; protected set; }

    /// <summary>
    /// False when the amount is missing or not a number, so the reward is skipped.
    /// </summary>
    public virtual bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        int amount;
        if (!int.TryParse(reader.GetAttribute("amount"), out amount))
            return false;

        Amount = amount;
        return true;
    }

    public abstract BaseReward ConvertToStandartReward();

    public virtual string GetUIPrefabName()
    {
        return ConvertToStandartReward().GetUIPrefabName();
    }

    public virtual string GetUIText()
    {
        return ConvertToStandartReward().GetUIText();
    }
}
