// Stand-in for Unity's UnityEngine.Playables.PlayableGraph (not the engine): a graph handle; nothing is evaluated.
namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
        public static PlayableGraph Create() => new PlayableGraph();
    }
}
