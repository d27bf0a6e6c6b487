// Stand-in for Unity's UnityEngine.Social (not the engine): the platform's social service, whose UI shows nothing here.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowAchievementsUI() { }
    }
}
