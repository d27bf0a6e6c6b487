using System;

/// <summary>Tournament levels of one difficulty.</summary>
[Serializable]
public class LevelWithDifficulty
{
    public int[] levelsToPlay = new int[0];
}
