/*
 * Moves several characters at once, each with its own target, speed, facing and start delay, and
 * finishes once every tracked character has started and then stopped. GetAction resolves each
 * entry's pointId into its target. Start wraps each found character in a MovingCharacter and
 * starts the ones with no delay. Update starts delayed moves, stops the ones that have arrived,
 * and finishes when none remain pending. Finish stops every tracked controller.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    /// <summary>
    /// Serializable so Unity can store these entries inside characterDatas.
    /// </summary>
    [System.Serializable]
    public class GoToCharacterData
    { 
        public string characterName;
        public int directionToLookAfter;
        public float speed = 2f;
        public string pointId;
        public Vector3 target;
        public bool moveBackwards;
        /// <summary>
        /// Seconds after the action's Start, compared against Time.time.
        /// </summary>
        public float delay;
    }

    /// <summary>
    /// Pairs a found character with its data. started is set by StartMove and stopped by Stop;
    /// Update reads both flags.
    /// </summary>
    public class MovingCharacter
    {
        public BaseCharacter character;
        public GoToCharacterData cd;
        public bool started;
        public bool stopped;

        public void StartMove()
        {
            started = true;
            MovementController moveController = character.MovementController;
            // With no controller, started stays true and IsMoving is false, so Update stops it
            // next and it counts as done.
            if (moveController == null)
                return;
            moveController.BackwardMovingOn = cd.moveBackwards;
            moveController.MoveToTarget(cd.target, cd.speed, cd.directionToLookAfter, false);
        }

        public bool IsMoving()
        {
            return character.MovementController != null && character.MovementController.IsMoving;
        }

        public void Stop()
        {
            stopped = true;
            if (character.MovementController != null)
                character.MovementController.Stop();
        }
    }

    public class GoToCharactersAction : ScActionBase
    {
        public List<GoToCharacterData> characterDatas = new List<GoToCharacterData>();

        private List<MovingCharacter> _characters = new List<MovingCharacter>();
        private float _actionStartTime;

        public override ScActionBase GetAction(Quests.Quest ParentQuest)
        {
            base.Start();

            for (int i = 0; i < characterDatas.Count; i++)
            {
                var cd = characterDatas[i];

                // GoToCharacterData is a class, so the resolved position is written into the list
                // entry itself.
                if (!string.IsNullOrEmpty(cd.pointId))
                {
                    var point = GameController.Instance.WayPoints.WaypointSystem.GetPointById(cd.pointId);
                    if (point != null)
                        cd.target = point.Position;
                }
            }
            
            this.ParentQuest = ParentQuest;

            return this;
        }

        public override void Start()
        {
            base.Start();

            _actionStartTime = Time.time;
            _characters.Clear();
            for (int i = 0; i < characterDatas.Count; i++)
            {
                var cd = characterDatas[i];

                BaseCharacter character = GameController.Instance.Characters.GetCharacterByName(cd.characterName);

                // Characters that are not found are skipped and never hold up finishing. If none
                // are found, the first Update finishes.
                if (character == null)
                    continue;

                var mc = new MovingCharacter() { character = character, cd = cd };
                _characters.Add(mc);
                // A delay of zero or less starts at once.
                if (mc.cd.delay <= 0)
                    mc.StartMove();
            }
        }

        public override void Finish()
        {
            for (int i = 0; i < _characters.Count; i++)
            {
                var mc = _characters[i];
                if (mc.character.MovementController != null)
                    mc.character.MovementController.Stop();
            }
            base.Finish();
        }

        public override void Update()
        {
            for (int i = 0; i < _characters.Count; i++)
            {
                var mc = _characters[i];
                // The test is strict: with a start time of 10.0 and a delay of 1.5, the move
                // starts on the first frame after 11.5.
                if (!mc.started && Time.time > _actionStartTime + mc.cd.delay)
                {
                    mc.StartMove();
                }
            }

            for (int i = 0; i < _characters.Count; i++)
            {
                var mc = _characters[i];
                // Each character is stopped once after its movement ends; the stopped flag
                // prevents repeat Stop calls.
                if (mc.started && !mc.IsMoving() && !mc.stopped)
                    mc.Stop();
            }

            for (int i = 0; i < _characters.Count; i++)
            {
                var mc = _characters[i];
                // Any character not yet started, or still moving, ends this Update early.
                if (!mc.started || mc.IsMoving())
                    return;
            }
            Finish();
        }
    }
}
