using System;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Board animations and the swap gate: a tutorial can restrict which chips may swap through
    /// SwapChecker, and a booster can force a swap that makes no match.
    /// </summary>
    public class AnimationAssistant : MonoSingleton<AnimationAssistant>
    {
        public Func<Chip, Chip, bool> SwapChecker;

        public bool forceSwap;

        /// <summary>
        /// A swap the checker refuses fails without touching the board.
        /// </summary>
        public void SwapChipTo(Chip chip, Side side, Action onSuccess, Action onFail)
        {
            Slot target = chip.parentSlot ? chip.parentSlot[side] : null;
            if (SwapChecker != null && (!target || !SwapChecker(chip, target.GetChip())))
            {
                onFail?.Invoke();
                return;
            }

            MonoSingleton<SessionAssistant>.Instance.SwapChips(chip, side, forceSwap, onSuccess, onFail);
        }

        /// <summary>
        /// Pushes every chip within radius away from center, further the closer it is, and lets it
        /// spring back; the whole push lasts duration.
        /// </summary>
        public void Explode(Vector3 center, float radius, float force, float duration)
        {
            foreach (Chip chip in MonoSingleton<FieldAssistant>.Instance.allChips)
            {
                if (!chip)
                    continue;

                Vector3 delta = chip.transform.position - center;
                float distance = delta.magnitude;
                if (distance > radius || distance <= 0f)
                    continue;

                Vector3 push = delta / distance * force * 0.01f * (1f - distance / radius);
                chip.transform.DOMove(chip.transform.position + push, duration / 2).SetLoops(2, LoopType.Yoyo);
            }
        }
    }
}
