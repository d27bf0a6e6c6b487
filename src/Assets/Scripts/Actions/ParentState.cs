/*
 * Reparenting cases between characters, buildings and building skins.
 */
namespace Assets.Scripts.Actions
{
    public enum ParentState
    {
        CharacterToCharacter,
        BuildingToCharacter,
        BuildingSkinToCharacter,
        CharacterToBuildingSkin,
        SetBuildingSkinToBuilding
    }
}
