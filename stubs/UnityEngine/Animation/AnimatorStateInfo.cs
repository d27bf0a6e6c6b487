// Stand-in for Unity's UnityEngine.AnimatorStateInfo (not the engine): the state an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int _shortNameHash;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float length)
        {
            this.fullPathHash = fullPathHash;
            _shortNameHash = shortNameHash;
            this.length = length;
        }

        public int fullPathHash { get; }
        public float length { get; }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullPathHash || hash == _shortNameHash;
        }
    }
}
