/*
 * Resolves what happens when two chips are combined, and works out which board slots each combined
 * explosion reaches and how many points it scores. MixPowerups sorts the pair by powerup kind and
 * hands it to a private mix routine. Those routines mark the partner as collected, add energy, run
 * a pending match, or explode the chips. For two bombs, GetMixPowerups turns their radii into an
 * ExplosionMixType. GetExplosionMapForMix turns that type into SlotDistance entries by joining
 * radial, line and diagonal scans over the FieldAssistant grid, and GetExplosionPoints gives its
 * score. Two rainbows start a timed coroutine that explodes the whole board outward from the pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Shared through MonoSingleton, and keeps no per-mix fields of its own. StartCoroutine and
    /// transform, used by the rainbow routine, come from the Unity component base. Every scan reads
    /// grid size and slots from the FieldAssistant singleton at call time.
    /// </summary>
    public class BoostManager : MonoSingleton<BoostManager>
    {
        #region Constants

        /// <summary>
        /// Base scores used by GetExplosionPoints. A lone bomb of radius 0 or 1 scores (radius + 1)
        /// × 10, so 10 or 20. Radius 2 scores 40, radius 3 or 4 scores 60. R1 and R2 are also the
        /// fixed scores of the R1x1 and R2x2 mixes.
        /// </summary>
        private const int R0_TPOINT_SCORE = 10;
        private const int R1_TPOINT_SCORE = 20;
        private const int R2_TPOINT_SCORE = 40;
        private const int R3_TPOINT_SCORE = 60;

        #endregion

        public BoostManager()
        {
        }

        /// <summary>
        /// Values 0 to 3 equal a shared bomb radius, so GetMixPowerups can cast Radius straight to
        /// the type when both radii match; two radius-2 bombs give R3x3. None marks a pair that
        /// does not combine.
        /// </summary>
        public enum ExplosionMixType
        {
            None = -1,
            R1x1 = 0,
            R2x2 = 1,
            R3x3 = 2,
            R4x4 = 3,
            R2x1_hor = 5,
            R2x1_vert = 6,
            R3x1_hor = 7,
            R3x1_vert = 8,
            R3x2_rad = 9,
            R4x1_hor = 10,
            R4x1_vert = 11,
            R4x2_rad = 12,
            R4x3_rad = 13,
            BRxBR = 20
        }

        /// <summary>
        /// Records which scan added a slot to the explosion list.
        /// </summary>
        public enum ExplosionType
        {
            Radial = 0,
            HorLine = 1,
            VerLine = 2,
            Diagonal = 3,
        }

        /// <summary>
        /// One slot hit by an explosion. Radial and diagonal entries store the Euclidean distance
        /// from the centre. Line entries store only the column or row offset.
        /// </summary>
        public struct SlotDistance
        {
            public Slot slot;
            public float distance;
            public ExplosionType explosionType;
        }

        #region Базовые методы

        /// <summary>
        /// Gives a non-None result only when both chips carry the same powerup kind. Bombs map by
        /// their two radii. A pair of BombRockets gives BRxBR. Any other same-kind pair, and any
        /// radius pair not listed below, returns None.
        /// </summary>
        public ExplosionMixType GetMixPowerups(Chip a, Chip b)
        {
            if (a.powerup == b.powerup)
            {
                if (a is Bomb)
                {
                    Bomb bombA = a as Bomb;
                    Bomb bombB = b as Bomb;
                    if (bombA.Radius == bombB.Radius)
                        return (ExplosionMixType) bombA.Radius;
                    else
                    {
                        int min = Mathf.Min(bombA.Radius, bombB.Radius);
                        int max = Mathf.Max(bombA.Radius, bombB.Radius);
                        // In every branch that reads buff the smaller radius is 0, so buff is the
                        // radius-0 bomb, and its line direction picks the hor or vert variant.
                        // Example: radii 2 and 0 give max 2, min 0, and R3x1_hor if the radius-0
                        // bomb explodes horizontally.
                        Bomb buff = bombA.Radius != 0 ? bombB : bombA;

                        if (max == 1 && min == 0)
                        {
                            if (!buff.isHorExplosion)
                                return ExplosionMixType.R2x1_vert;
                            else
                                return ExplosionMixType.R2x1_hor;
                        }

                        if (max == 2 && min == 0)
                        {
                            if (!buff.isHorExplosion) return ExplosionMixType.R3x1_vert;
                            else return ExplosionMixType.R3x1_hor;
                        }

                        if (max == 2 && min == 1)
                        {
                            return ExplosionMixType.R3x2_rad;
                        }

                        if (max == 3
                            && min == 0)
                        {
                            if (!buff.isHorExplosion)
                                return ExplosionMixType.R4x1_vert;
                            else
                                return ExplosionMixType.R4x1_hor;
                        }

                        if (max == 3
                            && min == 1)
                        {
                            return ExplosionMixType.R4x2_rad;
                        }

                        if (max == 3
                            && min == 2)
                        {
                            return ExplosionMixType.R4x3_rad;
                        }
                    }
                }

                if (a is BombRocket 
                    && b is BombRocket)
                {
                    return ExplosionMixType.BRxBR;
                }
            }
            return ExplosionMixType.None;
        }

        /// <summary>
        /// EventCount is raised before any checks. The decrement at the end runs only when no
        /// branch returned. A branch that returns false from a mix routine, such as a blocked
        /// rainbow target or a bomb without a parent slot, returns before reaching it.
        /// </summary>
        public bool MixPowerups(Chip a, Chip b)
        {
            SessionAssistant.Instance.EventCount++;
            // With equal powerup kinds, only a's type is tested and b is cast to the same class.
            if (a.powerup == b.powerup)
            {
                //одинаковые бустеры
                if(a is BombRocket)
                     return MixBombRockets(a as BombRocket, b as BombRocket);

                //rainbow

                if (a is Rainbow)
                {
                    // The rainbow pair reports success at once, while the effect plays out over
                    // the following frames in the coroutine.
                    StartCoroutine(RainbowMixExposionRoutine(a as Rainbow, b as Rainbow));
                    return true;
                }

                //R > 0
                if (a is Bomb)
                {
                    Bomb bombA = a as Bomb;
                    Bomb bombB = b as Bomb;
                    // Both bombs must still sit in a slot, because the mix routines read their
                    // positions and collect the partner from the board.
                    if (bombA.parentSlot == null || bombB.parentSlot == null) return false;
                    if (bombA.Radius == bombB.Radius)
                        return MixSameBombs(bombA, bombB);
                    else
                        return MixBombs(bombA, bombB);
                }
            }
            else
            {
                //разные бустеры

                if (a is BombRocket)
                {
                    // For mixed kinds, a BombRocket on either side wins first, then a Rainbow,
                    // then a Bomb. Each pair is reordered so the same routine runs whichever chip
                    // the player moved. A Bomb mixes only with a chip whose powerup is None, so
                    // other pairs fall through to the false result.
                    if (b is Bomb)
                        return MixBombRocketWithBomb(a as BombRocket, b as Bomb);
                    if (b is Rainbow)
                        return MixRainbowWithBombRocket(b as Rainbow, a as BombRocket);

                    //R /w chip
                    return MixBombRocketWithChip(a as BombRocket, b as Chip);
                }
                else  if (b is BombRocket)
                {
                    if (a is Bomb)
                        return MixBombRocketWithBomb(b as BombRocket, a as Bomb);
                    if (a is Rainbow)
                        return MixRainbowWithBombRocket(a as Rainbow, b as BombRocket);

                    //R /w chip
                    return MixBombRocketWithChip(b as BombRocket, a as Chip);
                }
                else if (a is Rainbow)
                {
                    if (b is Bomb)
                        return MixRainbowWithBomb(a as Rainbow, b as Bomb);

                    //R /w chip
                    return MixRainbowWithChip(a as Rainbow, b as Chip);
                }
                else if (b is Rainbow)
                {
                    if (a is Bomb)
                        return MixRainbowWithBomb(b as Rainbow, a as Bomb);

                    //R /w chip
                    return MixRainbowWithChip(b as Rainbow, a as Chip);
                }
                else if (a is Bomb && b.powerup == PowerupTypes.None)
                    return MixBombWithChip(a as Bomb, b as Chip);
                else if (b is Bomb && a.powerup == PowerupTypes.None)
                    return MixBombWithChip(b as Bomb, a as Chip);
            }
            // Undoes the increment from the top when the pair does not combine.
            SessionAssistant.Instance.EventCount--;
            return false;
        }

        #endregion

        #region Базовые методы смешивания

        /// <summary>
        /// Bombs of different radius: the first bomb takes the mixed type and 2 extra energy. The
        /// second is reported as collected under its radius name and hidden only when its Charge is
        /// below 2. The first then detonates at once.
        /// </summary>
        private bool MixBombs(Bomb bombA, Bomb bombB)
        {
            bombA.ExplosionMix = GetMixPowerups(bombA, bombB);
            bombA.Energy += 2;

            SessionAssistant.logic.Collect(new CollectItemData()
            {
                id = bombB.id,
                mechSettingsName = "Bomb_R" + bombB.Radius,
                item = bombB.transform,
                bornPos = bombB.transform.position
            });

            if (bombB.Charge < 2)
            {
                bombB.HideChip();
            }
            bombA.ActivatePowerupNow();
            return true;
        }

        /// <summary>
        /// Bombs of equal radius: energy grows by radius + 1 below radius 3 and by radius + 2 from
        /// radius 3 up. Radius 1 gives +2 and radius 3 gives +5. Collection, hiding and activation
        /// then follow the same order as MixBombs.
        /// </summary>
        private bool MixSameBombs(Bomb bombA, Bomb bombB)
        {
            bombA.ExplosionMix = GetMixPowerups(bombA, bombB);
            if (bombA.Radius < 3)
                bombA.Energy += bombA.Radius + 1;
            else
                bombA.Energy += bombA.Radius + 2;

            SessionAssistant.logic.Collect(new CollectItemData()
            {
                id = bombB.id,
                mechSettingsName = "Bomb_R" + bombB.Radius,
                item = bombB.transform,
                bornPos = bombB.transform.position
            });

            if (bombB.Charge < 2)
            {
                bombB.HideChip();
            }
            bombA.ActivatePowerupNow();
            return true;
        }
        /// <summary>
        /// смешиваем ракету и бомбу
        /// </summary>
        private bool MixBombRocketWithBomb(BombRocket bombRocket, Bomb bomb)
        {
            // The bomb fires first, then the rocket explodes carrying one extra rocket.
            bomb.ActivatePowerupNow();
            bombRocket.rocketCount++;
            bombRocket.OnExplode();
            return true;
        }
        /// <summary>
        /// смешиваем попарно ракеты
        /// </summary>
        private bool MixBombRockets(BombRocket rocketA, BombRocket rocketB)
        {
            // Only the first rocket gains the extra rocket, and it explodes before the second.
            rocketA.rocketCount++;
            rocketA.OnExplode();
            rocketB.OnExplode();
            return true;
        }

        /// <summary>
        /// смешиваем радугу с ракетой
        /// </summary>
        private bool MixRainbowWithBombRocket(Rainbow rainbow, BombRocket bombRocket)
        {
            // The rainbow handles the rocket itself. The rocket is only passed in as the target.
            rainbow.ActivateForBomb(bombRocket);
            return true;
        }
        private bool MixRainbowWithBomb(Rainbow rainbow, Bomb bomb)
        {
            rainbow.ActivateForBomb(bomb);
            return true;
        }

        private bool MixRainbowWithChip(Rainbow rainbow, Chip chip)
        {
            // A chip type listed in MechanicsAssistant's rainbowBlockedChips cannot be combined
            // with a rainbow. The mix is refused and nothing is activated.
            if (MonoSingleton<MechanicsAssistant>.Instance.IsElementBlocked(chip.GetType(),
                MonoSingleton<MechanicsAssistant>.Instance.rainbowBlockedChips))
                return false;
            // Otherwise the rainbow targets every chip sharing this chip's id.
            rainbow.ActivateForChipsById(chip.id);
            return true;
        }

        private bool MixBombWithChip(Bomb bomb, Chip chip)
        {
            // If the swapped chip still sits in a slot, its own match is analysed and resolved
            // before the bomb detonates, so a line it made is still credited.
            if (chip.parentSlot)
            {
                SessionAssistant.Solution solution = chip.parentSlot.MatchAnaliz();
                if (solution != null)
                    SessionAssistant.Instance.MatchSolution(solution);
            }

            bomb.ActivatePowerupNow();
            return true;
        }

        private bool MixBombRocketWithChip(BombRocket bombRocket, Chip chip)
        {
            if (chip.parentSlot)
            {
                SessionAssistant.Solution solution = chip.parentSlot.MatchAnaliz();
                if (solution != null)
                    SessionAssistant.Instance.MatchSolution(solution);
            }

            // Same order as MixBombWithChip: the chip's match first, then the rocket explodes.
            bombRocket.OnExplode();
            return true;
        }

        #endregion

        #region Calc Explosion points

        #region Calc R1

        /// <summary>
        /// R1x1 hits the full row and full column through the centre. The centre itself is excluded
        /// by both line scans.
        /// </summary>
        public void GetExplosionMap_0_0(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineVert(sx, sy, resList);
        }

        #endregion

        #region Calc R2

        /// <summary>
        /// The hor and vert variants add the same slots. The radial scan must run first: it does
        /// not check for duplicates, while the line scans skip slots already listed, so the cross
        /// never repeats a radial slot.
        /// </summary>
        public void GetExplosionMap_1_0_hor(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 1, resList);
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineVert(sx, sy, resList);
        }

        public void GetExplosionMap_1_0_vert(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 1, resList);
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineVert(sx, sy, resList);
        }

        /// <summary>
        /// Radius 2 is widened to 3 inside GetExplosionRadial.
        /// </summary>
        public void GetExplosionMap_1_1(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 2, resList);
        }

        #endregion

        #region Calc R3

        /// <summary>
        /// Hits three rows and three columns centred on the bomb. The hor variant below is
        /// identical. Each scan skips only its own crossing cell, and some other scan always adds
        /// it, except the centre. Example: (sx, sy+1) is skipped by row sy+1 but added by column
        /// sx. The duplicate check keeps each slot once.
        /// </summary>
        public void GetExplosionMap_2_0_vert(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineHor(sx, sy + 1, resList);
            GetExplosionLineHor(sx, sy - 1, resList);
            GetExplosionLineVert(sx, sy, resList);
            GetExplosionLineVert(sx + 1, sy, resList);
            GetExplosionLineVert(sx - 1, sy, resList);
        }

        public void GetExplosionMap_2_0_hor(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineHor(sx, sy + 1, resList);
            GetExplosionLineHor(sx, sy - 1, resList);
            GetExplosionLineVert(sx, sy, resList);
            GetExplosionLineVert(sx + 1, sy, resList);
            GetExplosionLineVert(sx - 1, sy, resList);
        }

        /// <summary>
        /// R3x2_rad and R3x3 both use a radial scan of radius 3, so the two maps are the same. Only
        /// their scores differ.
        /// </summary>
        public void GetExplosionMap_2_1(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 3, resList);
        }

        public void GetExplosionMap_2_2(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 3, resList);
        }

        #endregion

        #region Calc R4
        /// <summary>
        /// The same three-row, three-column cross as the R3 line mixes, plus the four full
        /// diagonals. The diagonals run last and skip slots the lines already added.
        /// </summary>
        public void GetExplosionMap_3_0_vert(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineHor(sx, sy + 1, resList);
            GetExplosionLineHor(sx, sy - 1, resList);
            GetExplosionLineVert(sx, sy, resList);
            GetExplosionLineVert(sx + 1, sy, resList);
            GetExplosionLineVert(sx - 1, sy, resList);
            GetExplosionDiagonal(sx, sy, resList);
        }

        public void GetExplosionMap_3_0_hor(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionLineHor(sx, sy, resList);
            GetExplosionLineHor(sx, sy + 1, resList);
            GetExplosionLineHor(sx, sy - 1, resList);
            GetExplosionLineVert(sx, sy, resList);
            GetExplosionLineVert(sx + 1, sy, resList);
            GetExplosionLineVert(sx - 1, sy, resList);
            GetExplosionDiagonal(sx, sy, resList);
        }

        /// <summary>
        /// R4x2 and R4x3 share radius 4. R4x4 below uses radius 5.
        /// </summary>
        public void GetExplosionMap_3_1(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 4, resList);
        }

        public void GetExplosionMap_3_2(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 4, resList);
        }

        public void GetExplosionMap_3_3(int sx, int sy, List<SlotDistance> resList)
        {
            GetExplosionRadial(sx, sy, 5, resList);
        }
        #endregion

        #region BaseMethods
        /// <summary>
        /// The radius is raised by one before scanning. Cells are kept within a Euclidean radius of
        /// (radius + 1) × 1.05, inside a square box clamped to the field. Example: radius 1 becomes
        /// 2 with limit 4.41. Offsets (1,0), (1,1) and (2,0) pass, with squares 1, 2 and 4, while
        /// (2,1) at 5 fails, giving 12 cells on an open board. The centre and null slots are
        /// skipped. Entries are added without a duplicate check.
        /// </summary>
        public void GetExplosionRadial(int sx, int sy, int radius, List<SlotDistance> resList)
        {
            radius++;
            int fieldMaxX = MonoSingleton<FieldAssistant>.Instance.FieldWidth - 1;
            int fieldMaxY = MonoSingleton<FieldAssistant>.Instance.FieldHeight - 1;
            float maxSqr = Mathf.Pow(radius * 1.05f, 2f);
            for (int x = Mathf.Max(0, sx - radius); x <= Mathf.Min(fieldMaxX, sx + radius); x++)
                for (int y = Mathf.Max(0, sy - radius); y <= Mathf.Min(fieldMaxY, sy + radius); y++)
                {
                    if (x == sx && y == sy) continue;
                    float sqr = Mathf.Pow(x - sx, 2f) + Mathf.Pow(y - sy, 2f);
                    if (sqr > maxSqr) continue;
                    Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, y);
                    if (slot != null)
                    {
                        resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Sqrt(sqr), explosionType = ExplosionType.Radial});
                    }
                }
        }

        /// <summary>
        /// Walks the entire row sy, not just a window around the bomb. It skips the centre column,
        /// null slots and slots already in the list. The stored distance is the column offset.
        /// </summary>
        private void GetExplosionLineHor(int sx, int sy, List<SlotDistance> resList)
        {
            int width = MonoSingleton<FieldAssistant>.Instance.FieldWidth;
            for (int x = 0; x < width; x++)
            {
                if (x == sx) continue;
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, sy);
                if (slot != null && !resList.Exists((refSlot) => refSlot.slot == slot))
                {
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Abs(x - sx), explosionType = ExplosionType.HorLine});
                }
            }
        }

        /// <summary>
        /// The column version of the horizontal scan: the entire column sx, with the row offset as
        /// distance.
        /// </summary>
        private void GetExplosionLineVert(int sx, int sy, List<SlotDistance> resList)
        {
            int height = MonoSingleton<FieldAssistant>.Instance.FieldHeight;
            for (int y = 0; y < height; y++)
            {
                if (y == sy) continue;
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(sx, y);
                if (slot != null && !resList.Exists((x) => x.slot == slot))
                {
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Abs(y - sy), explosionType = ExplosionType.VerLine});
                }
            }
        }

        /// <summary>
        /// Casts four diagonal rays from the centre to the board edges. Each loop advances both
        /// coordinates in its condition and stops at the first edge. A ray keeps running past null
        /// slots, and step k gets distance k√2, so two steps give about 2.83.
        /// </summary>
        private void GetExplosionDiagonal(int sx, int sy, List<SlotDistance> resList)
        {
            int fieldW = MonoSingleton<FieldAssistant>.Instance.FieldWidth;
            int fieldH = MonoSingleton<FieldAssistant>.Instance.FieldHeight;

            //Right Down Diag
            for (int x = sx, y = sy; ++x < fieldW && ++y < fieldH;)
            {
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, y);
                if (slot != null && !resList.Exists((refSlot) => refSlot.slot == slot))
                {
                    float sqr = Mathf.Pow(x - sx, 2f) + Mathf.Pow(y - sy, 2f);
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Sqrt(sqr), explosionType = ExplosionType.Diagonal});
                }
            }

            //Left Up Diag
            for (int x = sx, y = sy; --x >= 0 && --y >= 0;)
            {
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, y);
                if (slot != null && !resList.Exists((refSlot) => refSlot.slot == slot))
                {
                    float sqr = Mathf.Pow(x - sx, 2f) + Mathf.Pow(y - sy, 2f);
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Sqrt(sqr), explosionType = ExplosionType.Diagonal});
                }
            }

            //Left Down Diag
            for (int x = sx, y = sy; --x >= 0 && ++y < fieldH;)
            {
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, y);
                if (slot != null && !resList.Exists((refSlot) => refSlot.slot == slot))
                {
                    float sqr = Mathf.Pow(x - sx, 2f) + Mathf.Pow(y - sy, 2f);
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Sqrt(sqr), explosionType = ExplosionType.Diagonal});
                }
            }

            //Right Up Diag
            for (int x = sx, y = sy; ++x < fieldW && --y >= 0;)
            {
                Slot slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(x, y);
                if (slot != null && !resList.Exists((refSlot) => refSlot.slot == slot))
                {
                    float sqr = Mathf.Pow(x - sx, 2f) + Mathf.Pow(y - sy, 2f);
                    resList.Add(new SlotDistance() {slot = slot, distance = Mathf.Sqrt(sqr), explosionType = ExplosionType.Diagonal});
                }
            }
        }
        #endregion

        /// <summary>
        /// Bombs and bomb rockets both use the plain radial scan, so the passed radius reaches one
        /// cell further, as traced in GetExplosionRadial.
        /// </summary>
        public void GetExplosionMapForBomb(int sx, int sy, int radius, List<SlotDistance> slots)
        {
            GetExplosionRadial(sx, sy, radius, slots);
        }

        public void GetExplosionMapForBombRocket(int sx, int sy, int radius, List<SlotDistance> slots)
        {
            GetExplosionRadial(sx, sy, radius, slots);
        }

        /// <summary>
        /// A radius-0 bomb clears only its own row or its own column.
        /// </summary>
        public void GetExplosionMapForBombR0(int sx, int sy, bool isLineHor, List<SlotDistance> slots)
        {
            if (isLineHor) GetExplosionLineHor(sx, sy, slots);
            else GetExplosionLineVert(sx, sy, slots);
        }

        /// <summary>
        /// None and BRxBR have no case here, so for them the list is left unchanged.
        /// </summary>
        public void GetExplosionMapForMix(ExplosionMixType mixType, int sx, int sy, List<SlotDistance> slots)
        {
            switch (mixType)
            {
                case ExplosionMixType.R1x1:
                    GetExplosionMap_0_0(sx, sy, slots);
                    break;
                case ExplosionMixType.R2x1_hor:
                    GetExplosionMap_1_0_hor(sx, sy, slots);
                    break;
                case ExplosionMixType.R2x1_vert:
                    GetExplosionMap_1_0_vert(sx, sy, slots);
                    break;
                case ExplosionMixType.R2x2:
                    GetExplosionMap_1_1(sx, sy, slots);
                    break;
                case ExplosionMixType.R3x1_hor:
                    GetExplosionMap_2_0_hor(sx, sy, slots);
                    break;
                case ExplosionMixType.R3x1_vert:
                    GetExplosionMap_2_0_vert(sx, sy, slots);
                    break;
                case ExplosionMixType.R3x2_rad:
                    GetExplosionMap_2_1(sx, sy, slots);
                    break;
                case ExplosionMixType.R3x3:
                    GetExplosionMap_2_2(sx, sy, slots);
                    break;
                case ExplosionMixType.R4x1_hor:
                    GetExplosionMap_3_0_hor(sx, sy, slots);
                    break;
                case ExplosionMixType.R4x1_vert:
                    GetExplosionMap_3_0_vert(sx, sy, slots);
                    break;
                case ExplosionMixType.R4x2_rad:
                    GetExplosionMap_3_1(sx, sy, slots);
                    break;
                case ExplosionMixType.R4x3_rad:
                    GetExplosionMap_3_2(sx, sy, slots);
                    break;
                case ExplosionMixType.R4x4:
                    GetExplosionMap_3_3(sx, sy, slots);
                    break;
            }
        }

        /// <summary>
        /// Listed mix types get fixed scores. Every other type, None and BRxBR included, scores by
        /// the single bomb radius through the constants above. A radius above 4 leaves the score at
        /// 0. The product with the multiplier is truncated: R3x1 at 50 × 1.5 gives 75, and 50 ×
        /// 0.33 gives 16.
        /// </summary>
        public int GetExplosionPoints(ExplosionMixType ExplosionMix, int bombRadius, float multiplier = 1f)
        {
            int score = 0;
            switch (ExplosionMix)
            {
                default:
                    if (bombRadius < 2)
                        score = (bombRadius + 1) * R0_TPOINT_SCORE;
                    else if (bombRadius == 2)
                        score = R2_TPOINT_SCORE;
                    else if (bombRadius == 3 || bombRadius == 4)
                        score = R3_TPOINT_SCORE;
                    break;
                case ExplosionMixType.R1x1:
                    score = R1_TPOINT_SCORE;
                    break;
                case ExplosionMixType.R2x1_hor:
                case ExplosionMixType.R2x1_vert:
                    score = 30;
                    break;
                case ExplosionMixType.R2x2:
                    score = R2_TPOINT_SCORE;
                    break;
                case ExplosionMixType.R3x1_hor:
                case ExplosionMixType.R3x1_vert:
                    score = 50;
                    break;
                case ExplosionMixType.R3x2_rad:
                    score = R3_TPOINT_SCORE;
                    break;
                case ExplosionMixType.R3x3:
                    score = 80;
                    break;
                case ExplosionMixType.R4x1_hor:
                case ExplosionMixType.R4x1_vert:
                    score = 70;
                    break;
                case ExplosionMixType.R4x2_rad:
                    score = 80;
                    break;
                case ExplosionMixType.R4x3_rad:
                    score = 100;
                    break;
                case ExplosionMixType.R4x4:                    
                    score = 120;
                    break;

            }
            score = (int)(score*multiplier);
            return score;
        }
        #endregion

        /// <summary>
        /// Plays the rainbow-plus-rainbow combo over about 1.5 seconds plus one short step per ring
        /// of the board. Animate and Matching are raised at the start and lowered at the end,
        /// around the whole sequence.
        /// </summary>
        protected IEnumerator RainbowMixExposionRoutine(Rainbow a, Rainbow b)
        {
            Slot slotA = a.parentSlot; Slot slotB = b.parentSlot;
            Side side;
            // Side is taken from the two slots' relative position, comparing columns when they
            // share a row and rows otherwise. The second rainbow later moves toward the mirrored
            // side.
            if (slotA.y == slotB.y) side = slotA.x >= slotB.x ? Side.RIGHT : Side.LEFT;
            else side = slotA.y >= slotB.y ? Side.UP : Side.DOWN;

            // The coordinate sums are halved with integer division before becoming floats. Two
            // neighbours at x 3 and 4 give centre x 3, so the centre lands on a whole cell and
            // every squared distance in the sort is an integer.
            Vector2 center = new Vector2((slotA.x + slotB.x) / 2, (slotA.y + slotB.y) / 2);
            // The slot list is copied, so sorting leaves the field's own list untouched. Slots
            // come out nearest-first from the centre.
            List<Slot> slots = new List<Slot>(MonoSingleton<FieldAssistant>.Instance.allSlots);
            slots.Sort((Slot sA, Slot sB) =>
            {
                return (int)(Mathf.Pow(sA.x - center.x, 2f) + Mathf.Pow(sA.y - center.y, 2f) -
                    (Mathf.Pow(sB.x - center.x, 2f) + Mathf.Pow(sB.y - center.y, 2f)));
            });

            MonoSingleton<SessionAssistant>.Instance.Animate(1);
            MonoSingleton<SessionAssistant>.Instance.Matching(1);
            MonoSingleton<PoolManager>.Instance.RainbowFlyCrushEffect_Pool.GetObject().Spawn(a.transform, slotA.transform.position);
            // Each rainbow gets its own oscillation component, driven in opposite directions.
            OscillatingMove aMove = a.gameObject.AddComponent<OscillatingMove>();
            aMove.StartMove(side);

            MonoSingleton<PoolManager>.Instance.RainbowFlyCrushEffect_Pool.GetObject().Spawn(b.transform, slotB.transform.position);
            OscillatingMove bMove = b.gameObject.AddComponent<OscillatingMove>();
            bMove.StartMove(Utils.MirrorSide(side));

            yield return new WaitForSeconds(0.3f);
            MonoSingleton<PoolManager>.Instance.RainbowMixCrushEffect_Pool.GetObject().Spawn(null, (slotA.transform.position + slotB.transform.position)/2f);
           
            yield return new WaitForSeconds(0.75f);
            MonoSingleton<AudioAssistant>.Instance.Shot(a.AudioFXData.CrushClipName, 0f);
            MonoSingleton<AudioAssistant>.Instance.Shot(b.AudioFXData.CrushClipName, 0f);
            // The field-wide explosion is started at this manager's position, not at the pair. Its
            // size grows with the larger board dimension.
            MonoSingleton<AnimationAssistant>.Instance.Explode(transform.position, Mathf.Max(MonoSingleton<FieldAssistant>.Instance.FieldWidth, MonoSingleton<FieldAssistant>.Instance.FieldHeight) * 0.6f, 20f, 0.3f);


            // Both rainbows are reported as collected under the same fixed id before being hidden.
            SessionAssistant.logic.Collect(new CollectItemData() { id = 25, bornPos = a.transform.position, item = a.transform, simple = true });
            SessionAssistant.logic.Collect(new CollectItemData() { id = 25, bornPos = b.transform.position, item = b.transform, simple = true });

            
            a.HideChip();
            b.HideChip();
            yield return new WaitForSeconds(0.2f);
            int dest = 1;
            // Every slot on the board explodes in sorted order. dest is the largest Chebyshev
            // distance from the second rainbow's slot seen so far. Each time a slot exceeds it,
            // the routine pauses 0.03 seconds after that slot, which spreads the blast outward
            // ring by ring. Slots within one cell never cause a pause.
            foreach(Slot s in slots)
            {
                s.OnExplode();
                int max = Mathf.Max(Mathf.Abs(s.x - slotB.x), Mathf.Abs(s.y - slotB.y));
                if (max > dest)
                {
                    dest = max;
                    yield return new WaitForSeconds(0.03f);
                }
            }

            // The final wait lets the last explosions start before the counters raised at the top
            // are released.
            yield return new WaitForSeconds(0.3f);
            MonoSingleton<SessionAssistant>.Instance.Animate(-1);
            MonoSingleton<SessionAssistant>.Instance.Matching(-1);
        }
    }
}
