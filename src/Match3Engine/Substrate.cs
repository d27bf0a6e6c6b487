using Core.InputModule.GameHandlers;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>A layer under a slot's chip (grass, portal, transporter, collector ...).</summary>
    public class Substrate : MonoBehaviour, IInteractable, IAudioFX
    {
        [SerializeField] private int _id;
        [SerializeField] private TileAudioFXData _audioFXData;

        [HideInInspector] public Slot slot;

        /// <summary>Goal id this substrate counts toward when it is cleared.</summary>
        public int Id => _id;

        public TileAudioFXData AudioFXData => _audioFXData;

        public virtual bool OnDefaultClick(Slot selected)
        {
            return false;
        }

        public virtual void OnHammerClick(HammerHandlerVisitor visitor) { }

        public virtual bool OnSwapBoosterSwap(Side swapSide)
        {
            return true;
        }
    }
}
