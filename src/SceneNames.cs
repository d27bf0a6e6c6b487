/// <summary>
/// Scene names as in the build's scene list.
/// </summary>
public static class SceneNames
{
    public const string GardenScene = GameConstants.GARDEN_SCENE;
}
