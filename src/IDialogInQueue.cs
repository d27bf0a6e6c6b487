/// <summary>
/// Queued dialog that opens with its parameters and reports its id.
/// </summary>
public interface IDialogInQueue 
{
    void OpenDialogWithParams();
    string GetIdDialog();
}
