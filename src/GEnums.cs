/// <summary>
/// Ids of the special chips in a level's cell data (CellData.fruit).
/// </summary>
public static class GEnums
{
    public enum Type
    {
        Nut = 6,
        Juice = 8,
        Umbrella = 56,
        Cellphone = 57,
        Animal = 55,
        AnimalRoad = 56,
        PopcornBag = 60,
        Popcorn = 61,
        CraigsChest = 303
    }
}
