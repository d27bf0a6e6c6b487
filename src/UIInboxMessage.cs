using TMPro;

/// <summary>
/// One inbox line: the message's operation and button texts, and its action on click.
/// </summary>
public class UIInboxMessage : UIObject<InboxMessage>
{
    public TMP_Text operationTextElement;
    public TMP_Text buttonTextElement;

    protected override void OnOriginSet()
    {
        if (operationTextElement != null)
        {
            operationTextElement.text = Origin.GetOperationText();
        }

        if (buttonTextElement != null)
        {
            buttonTextElement.text = Origin.GetButtonText();
        }
    }

    public void OnButtonClick()
    {
        Origin.OnItemClick();
        gameObject.SetActive(false);
    }
}
