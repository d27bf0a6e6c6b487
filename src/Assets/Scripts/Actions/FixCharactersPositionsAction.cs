/*
 * Moves saved characters to a new spot. Every entry in the save data whose stored position lies
 * within prevradius of (prevx, 0, prevz) is set to (newx, 0, newz). This runs on Start and again
 * on ForceFinish.
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class FixCharactersPositionsAction : ScActionBase
    {
        public float prevx;
        public float prevz;
        public float prevradius;
        public float newx;
        public float newz;

        public override void Start()
        {
            base.Start();
            Fix();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Fix();
        }

        private void Fix()
        {
            Vector3 oldp = new Vector3(prevx, 0, prevz);
            Vector3 newp = new Vector3(newx, 0, newz);
            var characters = StorageController.Instance.SavesData.CharactersData;

            // With no saved character list, nothing is moved.
            if (characters != null)
                foreach (var ch in characters)
                {
                    var p = ch.GetPosition();
                    // The distance is in 3D, so a stored y counts. For example, a character at (1,
                    // 0, 1) against old point (0, 0, 0) is about 1.41 away, so with radius 2 it
                    // moves. The test is strict, so a character exactly at the radius stays.
                    if (Vector3.Distance(p, oldp) < prevradius)
                        ch.SetPosition(newp);
                }
        }
    }
}
