using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// One cell of a conveyor: cells of a stream (trNum) are linked in path order (trId) into a
    /// ring, and each turn every chip on the stream moves on to the next cell.
    /// </summary>
    public class Transporter : Substrate
    {
        private const float MoveTime = 0.3f;
        private const float TeleportTime = 0.15f;

        public int trNum;
        public int trId;
        public Side side;
        public Transporter Prev;
        public Transporter Next;

        public void Initialize(int streamNum, int streamId, int streamSide)
        {
            trNum = streamNum;
            trId = streamId;
            side = (Side)streamSide;
        }

        /// <summary>Once the ring is linked, the cell faces the cell it hands chips to.</summary>
        public void Initialize()
        {
            int dx = Next.slot.x - slot.x, dy = Next.slot.y - slot.y;
            if (Mathf.Abs(dx) + Mathf.Abs(dy) == 1)
                side = dx > 0 ? Side.Right : dx < 0 ? Side.Left : dy > 0 ? Side.Top : Side.Bottom;
            transform.localRotation = Quaternion.Euler(0, 0, side == Side.Top ? 90f : side == Side.Left ? 180f : side == Side.Bottom ? 270f : 0f);
        }

        public Chip GetChip()
        {
            return slot.GetChip();
        }

        /// <summary>Hands the chip to the next cell, where gravity slides it in; returns the time it takes.</summary>
        public float MoveChip(Chip chip)
        {
            Next.slot.SetChip(chip);
            return MoveTime;
        }

        /// <summary>Puts the chip on the next cell at once (the stream jumps across the board there).</summary>
        public float TeleportChip(Chip chip)
        {
            if (chip)
                chip.transform.position = Next.slot.transform.position;
            Next.slot.SetChip(chip);
            return TeleportTime;
        }
    }
}
