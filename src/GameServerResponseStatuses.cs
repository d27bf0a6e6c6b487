/// <summary>
/// Server status strings "ok" and "error", plus error codes 3, 4 and 100.
/// </summary>
public static class GameServerResponseStatuses
{
    public const string STATUS_OK = "ok";
    public const string STATUS_ERROR = "error";
    public const int INVALID_TOKEN_ERROR_CODE = 3;
    public const int INVALID_SIGNATURE_ERROR_CODE = 4;
    public const int MISMATCH_ERROR_CODE = 100;
}
