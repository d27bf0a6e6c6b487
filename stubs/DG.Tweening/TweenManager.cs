// Stand-in for DOTween's tween manager (not the real package): keeps the running tweens and steps them each engine frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> Active = new List<Tween>();
        private static DOTweenComponent _component;
        // As in DOTween, a tween killed inside the update loop gets its OnKill once the loop has ended.
        private static bool _updating;
        private static readonly List<Tween> KilledInUpdate = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.OnReset += () => { Active.Clear(); KilledInUpdate.Clear(); _updating = false; };
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (_component == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _component = go.AddComponent<DOTweenComponent>();
            }
            Active.Add(t);
            return t;
        }

        internal static void RemoveActive(Tween t) => Active.Remove(t);

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            _updating = true;
            foreach (var t in Active.ToArray())
            {
                // As DOTween's safe mode does, a tween whose target was destroyed is killed.
                if (t.active && t.target is Object o && o == null)
                {
                    Kill(t);
                }
                else if (t.active && t.isPlaying)
                {
                    t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
            }
            _updating = false;
            var killed = KilledInUpdate.ToArray();
            KilledInUpdate.Clear();
            foreach (var t in killed)
            {
                t.onKill?.Invoke();
            }
        }

        internal static void Kill(Tween t)
        {
            if (!t.active)
            {
                return;
            }
            t.active = false;
            t.isPlaying = false;
            Active.Remove(t);
            (t as Sequence)?.KillContent();
            if (_updating)
            {
                KilledInUpdate.Add(t);
                return;
            }
            t.onKill?.Invoke();
        }

        // Tweens whose target or id is targetOrId, or with both target and id given, tweens matching both.
        internal static List<Tween> Filter(object targetOrId, object id = null, bool both = false)
        {
            var found = new List<Tween>();
            foreach (var t in Active)
            {
                bool match = both
                    ? Equals(t.target, targetOrId) && Equals(t.id, id)
                    : Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
                if (match && t.active)
                {
                    found.Add(t);
                }
            }
            return found;
        }
    }
}
