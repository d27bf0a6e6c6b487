/// <summary>
/// Facebook payment states, with WaitingForServer as the default zero value.
/// </summary>
public enum FBPaymentStatus
{
    WaitingForServer,
    ConsumedOnClient,
    ConsumedOnServer
}
