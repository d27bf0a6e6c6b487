// Stand-in for Unity's UnityEngine.Playables.PlayableGraph (not the engine): a graph handle, valid from Create to
// Destroy; nothing is evaluated.
namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
        private bool _valid;

        public static PlayableGraph Create() => new PlayableGraph { _valid = true };

        public bool IsValid() => _valid;

        public void Destroy() => _valid = false;
    }
}
