/// <summary>
/// A save upload the account holds until the game server takes it.
/// </summary>
public class SaveUploadDTO
{
}
