/// <summary>
/// Message a dialog is opened with; the bank passes WaitForIAPInitialized or CheckConnection.
/// </summary>
public enum TypeMessage
{
    CheckConnection,
    FirstLoad,
    ActionRequireNetwork,
    InsufficientMemory,
    IAPValidationError,
    IAPSuccessful,
    WaitForIAPInitialized
}
