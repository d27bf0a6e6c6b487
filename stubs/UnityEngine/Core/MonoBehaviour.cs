// Stand-in for Unity (not the engine): UnityEngine.MonoBehaviour - coroutines, Invoke, print. Messages (Awake, Start, Update...) are sent by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _onEnabled, _startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.s_coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_coroutines.ToArray())
            {
                if (c._owner == this) c.Stop();
            }
        }

        // Calls the named method (no parameters) after `time` seconds of game time.
        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }
}
