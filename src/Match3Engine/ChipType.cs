namespace Match3Engine
{
    /// <summary>Goal and chip ids as the level data uses them (CellData.fruit and goal "fruit").</summary>
    public enum ChipType
    {
        Cherry = 0,
        Apple = 1,
        Bilberry = 2,
        Lemon = 3,
        Grape = 4,
        Raspberry = 5,
        Nut = 6,
        Jam = 8,
        Photo = 10,
        Lizard = 15,
        Ground = 12,
        Yogurt = 16,
        ColorBlock = 17,
        Ladybug = 19
    }
}
