/*
 * Builds a match-3 board from a Field template and FieldData cells, and answers gameplay queries
 * about it. CreateField resets the session and caches, creates one Slot per existing cell, then
 * adds substrates, chips and abilities in that order, and finally links portals, animal roads and
 * transporters. Level cells are read with a flipped row (cell row height - j - 1 feeds slot row
 * j), so slot row 0 is the bottom row on screen. The cache lists and allOther dictionary are
 * cleared on every rebuild and serve the generators and the later queries. After the build, the
 * rest of the class spawns chips and powerups, picks random slots by predicate, finds neighbours
 * and applies slot and chip lock flags to decide swaps and replacements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Core;
using Match3Engine.Core.Ability;
using Match3Engine.Features;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Работа с Field - шаблоном игрового поля.
    /// Хранение и обработка данных об элементах.
    /// </summary>
    public class FieldAssistant : MonoSingleton<FieldAssistant>
    {
        // Ячейки поля.
        public Grid<Slot> slots;

        // Ссылка на шаблон поля.
        [HideInInspector] public Field field;

        // Родительский объект ячеек.
        [HideInInspector] public GameObject slotFolder;

        // структура всех элементов, лежащих на поле в ячейках, загружаемая их файла уровня
        public FieldData fieldData;

        // Размер шага для ячеек.
        public float slotOffset = 0.7F;

        // True, если данное поле генерируется первый раз. False - если поле используется не в первый раз (из-за перезагрузки сцены).
        private bool _firstGeneration;

        /// <summary>
        /// Both sizes read 0 while no field is assigned, so callers can use them before CreateField
        /// without a null check.
        /// </summary>
        public int FieldWidth => field == null ? 0 : field.width;
        public int FieldHeight => field == null ? 0 : field.height;

        #region Caching

        /// <summary>
        /// These lists and allOther are emptied by ClearAllCacheditems on every CreateField and
        /// RemoveField, so they only describe the current board.
        /// </summary>
        public List<Slot> allSlots = new List<Slot>();
        public List<Chip> allChips = new List<Chip>();
        public List<SlotGravity> allSlotGravities = new List<SlotGravity>();

        // отдельное хранилище для всех прочих кэшированных объектов, которых необходимо отслеживать по ходу игры;
        // в основном, это объекты добавленные отдельно к Slot или Chip объектам
        public Dictionary<Type, List<MonoBehaviour>> allOther = new Dictionary<Type, List<MonoBehaviour>>();


        /// <summary>
        /// The key is the compile-time type T, while RemoveCachedItem looks up item.GetType(); an
        /// item stored under a base type T is only found for removal when T equals its runtime
        /// type.
        /// </summary>
        public void CacheItem<T>(T item) where T : MonoBehaviour
        {
            // The list for a type is created on its first item; duplicates are not checked, so
            // caching the same item twice stores it twice.
            if (!allOther.ContainsKey(typeof(T)))
                allOther.Add(typeof(T), new List<MonoBehaviour>());
            allOther[typeof(T)].Add(item);
        }

        /// <summary>
        /// Does nothing for a type that was never cached; List.Remove drops only the first
        /// occurrence of the item.
        /// </summary>
        public void RemoveCachedItem(MonoBehaviour item)
        {
            var type = item.GetType();
            if (!allOther.ContainsKey(type))
                return;

            allOther[type].Remove(item);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so callers that change it change the cache;
        /// null when the type has no entry.
        /// </summary>
        public List<MonoBehaviour> GetCachedMonoItems<T>() where T : MonoBehaviour
        {
            return allOther.ContainsKey(typeof(T)) ? allOther[typeof(T)] : null;
        }

        /// <summary>
        /// Builds a new list on each call; the `is` test also accepts subclasses of T, in allChips
        /// order.
        /// </summary>
        public List<T> GetChips<T>() where T : Chip
        {
            var result = new List<T>();
            for (var i = 0; i < allChips.Count; ++i)
            {
                if (allChips[i] is T)
                    result.Add(allChips[i] as T);
            }

            return result;
        }

        /// <summary>
        /// FindAll keeps slots whose GetAbility&lt;T&gt;() result tests true under Unity's
        /// object-to-bool check, then the second pass asks each kept slot again for the ability;
        /// order follows allSlots.
        /// </summary>
        public List<T> GetSlotAbilities<T>() where T : Ability
        {
            var filteredSlots = allSlots.FindAll(x => x.GetAbility<T>());

            var result = new List<T>();
            for (var i = 0; i < filteredSlots.Count; i++)
            {
                result.Add(filteredSlots[i].GetAbility<T>());
            }

            return result;
        }

        /// <summary>
        /// Same two-pass approach as GetSlotAbilities, applied to substrates; an empty list (never
        /// null) comes back when no slot has one.
        /// </summary>
        public List<T> GetSubstrates<T>() where T : Substrate
        {
            var filteredSlots = allSlots.FindAll(x => x.GetSubstrate<T>());

            var result = new List<T>();
            for (var i = 0; i < filteredSlots.Count; i++)
            {
                result.Add(filteredSlots[i].GetSubstrate<T>());
            }

            return result;
        }

        /// <summary>
        /// Returns null when the type was never cached, but an empty list when the type has an
        /// entry with no items left, so callers must handle both (ProcessGravityChecking does).
        /// </summary>
        public List<T> GetItems<T>() where T : MonoBehaviour
        {
            var result = new List<T>();
            if (allOther.ContainsKey(typeof(T)))
            {
                // Each entry is cast with `as`, so entries not of type T come out as null elements
                // rather than throwing.
                for (var i = 0; i < allOther[typeof(T)].Count; ++i)
                {
                    result.Add(allOther[typeof(T)][i] as T);
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// 0 both for an unknown type and for an emptied list.
        /// </summary>
        public int GetCachedItemsCount(Type type)
        {
            return allOther.ContainsKey(type) ? allOther[type].Count : 0;
        }

        /// <summary>
        /// False for an unknown type as well as for a type whose list has been emptied by
        /// RemoveCachedItem.
        /// </summary>
        public bool HasCachedItems(Type type)
        {
            return allOther.ContainsKey(type) && allOther[type].Count > 0;
        }

        /// <summary>
        /// Unlike GetCachedMonoItems this never returns null: it stores an empty list for an
        /// unknown type and hands back the live list so callers can add to it directly.
        /// </summary>
        public List<MonoBehaviour> ForceCachedItemsList(Type type)
        {
            if (!allOther.ContainsKey(type))
                allOther[type] = new List<MonoBehaviour>();

            return allOther[type];
        }
        #endregion

        /// <summary>
        /// Order matters: the old slot folder goes first, field and fieldData must be set before
        /// camera sizing and slot generation read them, caches are cleared before any new slot is
        /// created, and content is updated before GenerateSlots requests prefabs from
        /// ContentAssistant.
        /// </summary>
        public void CreateField(Field f, FieldData fd)
        {
            RemoveFieldImmediately();
            field = f;
            fieldData = fd;
            FieldCamera.Instance.SetSize();
            SessionAssistant.Instance.FullReset();
            ClearAllCacheditems();
            ContentAssistant.Instance.UpdateContent(LevelLoadController.Match3Type);
            GenerateSlots();
            // Runs after GenerateSlots because it places chips through GetSlot, and before
            // GenerateFieldElements, so these bottles already occupy their slots when
            // GenerateChips runs.
            ProcessOldCompability();

            GenerateFieldElements();
            // Generation ends with ActivateGravity(false) on every chip; half a second later the
            // same chips get ActivateGravity(true).
            InvokeHelper.Invoke(() => { LockChipsGravity(true); }, 0.5f);
        }

        /// <summary>
        /// While _firstGeneration is true GetNewChip sets chips at local position zero under their
        /// slot; the flag is reset before gameplay spawns begin.
        /// </summary>
        private void GenerateFieldElements()
        {
            _firstGeneration = true;

            // Chips are generated before abilities because GenerateAbilities decides between chip
            // and slot targets by whether a chip exists, and connections and gravity flags need
            // every substrate, wall and chip already in place.
            GenerateSubstrates();
            GenerateChips();
            GenerateAbilities();
            ProcessTileConnections();
            ProcessGravityChecking();
            LockChipsGravity(false);

            _firstGeneration = false;
            // SessionAssistant is only switched on once the board is complete.
            SessionAssistant.Instance.enabled = true;
        }

        /// <summary>
        /// The two flags are computed once per build and copied into every SlotGravity; for
        /// example, a level without any Portal substrate sets checkPortals to false on all of them.
        /// </summary>
        private void ProcessGravityChecking()
        {
            var walls = GetItems<Wall>();
            // The null test is needed because GetItems returns null when no Wall was ever cached.
            var hasWalls = walls != null && walls.Count > 0;
            var hasPortals = GetSubstrates<Portal>().Count > 0;
            for (var i = 0; i < allSlotGravities.Count; i++)
            {
                allSlotGravities[i].checkWalls = hasWalls;
                allSlotGravities[i].checkPortals = hasPortals;
            }
        }

        /// <summary>
        /// Walls, lizard holes, portals, transporters, grass, collectors and animal roads are
        /// placed per existing slot, each generator reading only its own fields of the cell.
        /// </summary>
        private void GenerateSubstrates()
        {
            for (var i = 0; i < field.width; ++i)
            {
                for (var j = 0; j < field.height; ++j)
                {
                    if (!field.slots[i, j])
                        continue;

                    //левый нижний угол
                    var cell = fieldData.GetCell(i, field.height - j - 1);
                    // GetSlot returns the same slot as slots[i, j] here, since field.slots[i, j]
                    // is true for this cell.
                    var sl = GetSlot(i, j);

                    GenerateWall(sl, cell);
                    GenerateLizardHole(sl, cell);
                    GeneratePortal(sl, cell);
                    GenerateTransporter(sl, cell);
                    GenerateGrass(sl, cell);
                    GenerateCollector(sl, cell);
                    GenerateAnimalRoad(sl, cell);
                }
            }
        }

        /// <summary>
        /// All chip generators run for every existing slot in this fixed order, each checking its
        /// own cell fields; SetChipIdToField runs last so it sees whatever chip the slot ended up
        /// with.
        /// </summary>
        private void GenerateChips()
        {
            for (var i = 0; i < field.width; ++i)
            {
                for (var j = 0; j < field.height; ++j)
                {
                    if (!field.slots[i, j])
                        continue;

                    //левый нижний угол
                    var cell = fieldData.GetCell(i, field.height - j - 1);
                    var sl = slots[i, j];

                    GenerateAddMove(sl, cell);
                    GenerateUmbrella(sl, cell);
                    GenerateCellphone(sl, cell);
                    GenerateGround(sl, cell);
                    GenerateBottle(sl, cell);

                    GenerateGardenBox(sl, cell);
                    GenerateFruitBox(sl, cell);

                    GenerateAnimal(sl, cell);
                    GenerateAlarmClock(sl, cell);

                    GeneratePopcornBag(sl, cell);
                    GeneratePopcorn(sl, cell);

                    GenerateCraigsChest(sl, cell);

                    GenerateColorBlock(sl, cell);

                    GenerateTurtle(sl, cell);
                    GenerateBomb(sl, cell);
                    GenerateJam(sl, cell);
                    GenerateNut(sl, cell);
                    GenerateBerry(sl, cell);
                    GenerateEmptyChip(sl, cell);
                    GenerateColorBottle(sl, cell);
                    GenerateLizard(sl, cell);
                    GenerateIceberg(sl, cell);
                    GenerateCandle(sl, cell);
                    GenerateToaster(sl, cell);
                    GenerateCoffeeTray(sl, cell);
                    GenerateBoat(sl, cell);
                    GenerateMoss(sl, cell);
                    SetChipIdToField(sl, cell);
                }
            }

            // Runs after the per-cell loop so random berries go only to slots that still have no
            // chip.
            GenerateRandomBerries();
        }

        /// <summary>
        /// Rock or water always writes -1; otherwise a slot holding a chip whose entry no generator
        /// set (still 0) is marked -1, while entries written as id + 1 are kept. Example: a Berry
        /// with fruit 2 left 3, which stays; a Cap left 0, which becomes -1.
        /// </summary>
        private void SetChipIdToField(Slot slot, CellData cell)
        {
            if (cell.rock > 0 || cell.water)
                field.chips[slot.x, slot.y] = -1;
            if (slot.GetChip())
                if (field.chips[slot.x, slot.y] == 0)
                    field.chips[slot.x, slot.y] = -1;
        }

        /// <summary>
        /// Acts only on chips present in allChips at the moment of the call; chips created later
        /// keep their own gravity state.
        /// </summary>
        private void LockChipsGravity(bool status)
        {
            for (var i = 0; i < allChips.Count; i++)
            {
                allChips[i].MakeAction<GravityFeature>(x => { x.ActivateGravity(status); });
            }
        }

        /// <summary>
        /// Reads bottle positions from the separate fieldData.colorBottles array; the row is
        /// flipped like the cells, so with height 9 a yPos of 0 lands on slot row 8.
        /// </summary>
        private void ProcessOldCompability()
        {
            //Нужно для старых уровней
            if (fieldData.colorBottles != null && fieldData.colorBottles.Length > 0)
            {
                ColorBottle colorBottle = null;
                for (var i = 0; i < fieldData.colorBottles.Length; i++)
                {
                    var cbData = fieldData.colorBottles[i];
                    var x = cbData.xPos;
                    var y = field.height - cbData.yPos - 1;
                    // _firstGeneration is still false at this point, so GetNewChip places these
                    // bottles by world position, which is the slot position too.
                    colorBottle = GetNewChip<ColorBottle>("ColorBottle", GetSlot(x, y));
                    colorBottle.OldCompabilityInitialize(cbData.capacity, cbData.colorEnumeration);
                }
            }
        }

        private void ClearAllCacheditems()
        {
            // Clears references only; the objects themselves are destroyed with the slot folder.
            allChips.Clear();
            allSlots.Clear();
            allSlotGravities.Clear();
            allOther.Clear();
        }

        /// <summary>
        /// The camera hides the field before the objects go, and the caches are emptied afterwards
        /// so no query sees the old board.
        /// </summary>
        public void RemoveField()
        {
            FieldCamera.Instance.HideField();
            RemoveFieldImmediately();
            ClearAllCacheditems();
        }

        public void RemoveFieldImmediately()
        {
            // Nothing happens before the first field exists; Unity's Destroy removes the folder
            // together with every slot and all objects parented under the slots.
            if (slotFolder)
                Destroy(slotFolder);
        }

        /// <summary>
        /// This is the only place field.slots is written, from cell.exists or cell.water, and every
        /// later pass relies on it to skip cells without a slot.
        /// </summary>
        private void GenerateSlots()
        {
            slotFolder = new GameObject("Slots");
            slots = new Grid<Slot>(field.width, field.height);

            for (var i = 0; i < field.width; ++i)
            {
                for (var j = 0; j < field.height; ++j)
                {
                    //левый нижний угол
                    var cell = fieldData.GetCell(i, field.height - j - 1);
                    field.slots[i, j] = cell.exists || cell.water;
                    if (!field.slots[i, j])
                        continue;

                    // Centres the board on the origin: with width 9 and slotOffset 0.7, column 0
                    // sits at x = -0.7 * (4 - 0) = -2.8 and column 8 at +2.8; row 0 gets the
                    // lowest y.
                    var slotPos = new Vector3(-slotOffset * (0.5f * (field.width - 1) - i),
                        -slotOffset * (0.5f * (field.height - 1) - j));

                    var sl = ContentAssistant.Instance.GetItem<Slot>("SlotEmpty");
                    sl.name = "Slot_" + i + "x" + j;
                    sl.transform.SetParent(slotFolder.transform);
                    sl.transform.position = slotPos;
                    sl.x = i;
                    sl.y = j;
                    sl.HideSelection();

                    slots[i, j] = sl;

                    // The slot prefab is expected to carry both SlotGravity and SlotGenerator; the
                    // generator is kept and initialized only on birth cells and destroyed on all
                    // others.
                    sl.GetComponent<SlotGravity>().Initialize(sl);

                    if (cell.birth)
                    {
                        sl.GetComponent<SlotGenerator>().Initialize(sl);
                        sl.hasBirthPoint = cell.birth;
                    }
                    else
                        Destroy(sl.GetComponent<SlotGenerator>());
                }
            }

            // Relies on allSlots already holding the newly created slots; a slot gets one
            // FieldBorder as soon as any Utils.DirMap offset has no slot (GetSlot returns null),
            // for example every slot on the outer edge.
            foreach (var sl in allSlots)
            {
                var needFieldBorder = false;
                foreach (var directionValue in Utils.DirMap.Values)
                {
                    if (GetSlot(sl.x + directionValue[0], sl.y + directionValue[1]))
                        continue;

                    needFieldBorder = true;
                    break;
                }

                if (needFieldBorder)
                {
                    var newFieldBorder = ContentAssistant.Instance.GetItem<FieldBorder>("FieldBorder");
                    newFieldBorder.transform.position = sl.transform.position;
                    newFieldBorder.name = "FieldBorder";
                    // Parenting the border to its slot makes it go away with the slot folder.
                    newFieldBorder.transform.SetParent(sl.transform);
                    newFieldBorder.slot = sl;
                    newFieldBorder.Initialize();
                }
            }
        }

        /// <summary>
        /// The chest covers 2x2 slots with the main chip in the lower-left one; InitMultiChip links
        /// the other three.
        /// </summary>
        private void GenerateCraigsChest(Slot slot, CellData cell)
        {
            if (cell.fruit == (int) GEnums.Type.CraigsChest)
            {
                var chest = GetNewChip<CraigsChest>("CraigsChest", slot);
                chest.Initialize();
                InitMultiChip<CraigsChest>(slot,2);
            }
        }

        private void GeneratePopcornBag(Slot slot, CellData cell)
        {
            if (cell.fruit == (int) GEnums.Type.PopcornBag)
            {
                var bag = GetNewChip<PopcornBag>("PopcornBox", slot);
                // Receives the cell's popcorn spawn count and, like the chest, spans a 2x2 block.
                bag.Initialize(cell.popcornSpawnCount);
                InitMultiChip<PopcornBag>(slot,2);
            }
        }

        private void GeneratePopcorn(Slot slot, CellData cell)
        {
            if (cell.fruit == (int) GEnums.Type.Popcorn)
            {
                GetNewChip<Popcorn>("Popcorn", slot);
            }
        }

        /// <summary>
        /// A block with a colour (blockColor &gt;= 0) becomes this chip; a block without colour
        /// becomes a Block ability in SetAbilitiesForChip or SetAbilitiesForSlot instead.
        /// </summary>
        private void GenerateColorBlock(Slot slot, CellData cell)
        {
            if (cell.block > 0 && cell.blockColor >= 0)
            {
                var colorBlock = GetNewChip<ColorBlock>("ColorBlock", slot);
                colorBlock.Initialize(cell.block, cell.blockColor);
            }
        }

        private void GenerateGardenBox(Slot slot, CellData cell)
        {
            if (cell.gardenBox > 0)
            {
                var gardenBox = GetNewChip<GardenBox>("GardenBox", slot);
                gardenBox.Initialize(51, cell.gardenBox);
            }
        }

        private void GenerateFruitBox(Slot slot, CellData cell)
        {
            // Zero already creates a box; only a negative value means none.
            if (cell.fruitBox >= 0)
            {
                var fruitbox = GetNewChip<Fruitbox>("FruitBox", slot);
                fruitbox.Initialize(Mathf.Max(0, cell.fruitBox));
            }
        }

        private void GenerateAddMove(Slot slot, CellData cell)
        {
            // Any positive count of free moves places a Cap holding that count.
            if (cell.countFreeMoves > 0)
            {
                var newCap = GetNewChip<Cap>("Cap", slot);
                newCap.Initialize(cell.countFreeMoves);
            }
        }

        private void GenerateUmbrella(Slot slot, CellData cell)
        {
            if (cell.umbrella > 0)
            {
                var umbrella = GetNewChip<Umbrella>("Umbrella", slot);
                umbrella.Initialize(cell.umbrella, cell.umbrellaColor);
            }
        }

        private void GenerateCellphone(Slot slot, CellData cell)
        {
            if (cell.cellphoneLevel > 0)
            {
                var cellphone = GetNewChip<Cellphone>("Cellphone", slot);
                // field.chips is written with colour + 1 before Initialize, so colour 2 stores 3;
                // SetChipIdToField later keeps this non-zero value.
                field.chips[slot.x, slot.y] =
                    cell.cellphoneColor + 1; // Этой командой создаём необходимый элемент матрицы field
                cellphone.Initialize(cell.cellphoneLevel, cell.cellphoneColor);
            }
        }

        /// <summary>
        /// Maps the power to a prefab: 1 to 4 give "Bomb_R0" to "Bomb_R3", 5 gives a Rainbow, 6 and
        /// 7 give "Bomb_R4" and "Bomb_R5", 8 gives "Bomb_Rocket"; powers above 8 create nothing.
        /// </summary>
        private void GenerateBomb(Slot slot, CellData cell)
        {
            if (cell.bombPower <= 0)
                return;

            switch (cell.bombPower)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    GetNewChip<Bomb>("Bomb_R" + (cell.bombPower - 1), slot);
                    break;
                case 5:
                    GetNewChip<Rainbow>("Rainbow", slot);
                    break;
                case 6:
                case 7:
                    GetNewChip<Bomb>("Bomb_R" + (cell.bombPower - 2), slot);
                    break;
                case 8:
                    GetNewChip<BombRocket>("Bomb_Rocket", slot);
                    break;
            }
        }

        private void GenerateGround(Slot slot, CellData cell)
        {
            // Ground is skipped on rock cells even when mud is set.
            if (cell.mud > 0 && cell.rock < 1)
            {
                var ground = GetNewChip<Ground>("Ground", slot);
                ground.Initialize(cell.mud);
            }
        }

        private void GenerateAnimal(Slot slot, CellData cell)
        {
            if (cell.fruit == (int) GEnums.Type.Animal)
            {
                var newAnimal = GetNewChip<Animal>("Animal", slot);
                newAnimal.Initialize(cell.animalId, cell.animalTarget);
            }
        }

        private void GenerateAlarmClock(Slot slot, CellData cell)
        {
            // Zero creates a clock as well; only negative values mean none.
            if (cell.alarmClock >= 0)
            {
                var clock = GetNewChip<AlarmClock>("AlarmClock", slot);
                clock.Initialize(cell.alarmClock);
            }
        }

        private void GenerateBottle(Slot slot, CellData cell)
        {
            if (cell.ladyBug > 0)
            {
                var bottle = GetNewChip<Bottle>("Bottle", slot);
                bottle.Initialize(cell.ladyBug);
            }
        }

        private void GenerateTurtle(Slot slot, CellData cell)
        {
            if (cell.turtle)
            {
                var newTurtle = GetNewChip<Turtle>("Turtle", slot);
                newTurtle.Initialize(cell.moveRight, cell.colors);
            }
        }

        private void GenerateJam(Slot slot, CellData cell)
        {
            // Fruit value 8 is not handled by GenerateBerry, which rejects values of 6 and above
            // other than 10.
            if (cell.fruit == 8)
            {
                GetNewChip<Juice>("Juice", slot);
            }
        }

        private void GenerateNut(Slot slot, CellData cell)
        {
            if (cell.fruit == 6)
            {
                GetNewChip<Nut>("Nut", slot);
            }
        }

        private void GenerateBerry(Slot slot, CellData cell)
        {
            // Accepted fruit values are 0 to 5 and 10; for example fruit 3 makes "Berry3" (or
            // "BerryWS3" with a star) and stores 4 in field.chips.
            if (cell.fruit < 0)
                return;

            if (cell.fruit >= 6 && cell.fruit != 10)
                return;

            if (cell.star)
                GetNewChip<BerryWithStar>("BerryWS" + cell.fruit, slot);
            else
                GetNewChip<Berry>("Berry" + cell.fruit, slot);

            field.chips[slot.x, slot.y] = cell.fruit + 1;
        }

        private void GenerateEmptyChip(Slot slot, CellData cell)
        {
            // Creates no chip; since the slot stays empty, SetChipIdToField leaves this -1 in
            // place.
            if (cell.fruit == 32)
            {
                field.chips[slot.x, slot.y] = -1;
            }
        }

        private void GenerateColorBottle(Slot slot, CellData cell)
        {
            if (!string.IsNullOrEmpty(cell.cbId) && cell.cBCapacity > 0)
            {
                var colorBottle = GetNewChip<ColorBottle>("ColorBottle", slot);
                colorBottle.Initialize(cell.cBCapacity, cell.cbId);
            }
        }

        private void GenerateLizard(Slot slot, CellData cell)
        {
            // A lizard chip is created only for a plain birth cell; external birth cells get just
            // the LizardHole substrate.
            if (cell.lizardBirth && !cell.lizardExtBirth)
            {
                //Получаем запрошенный цвет на интерфейсе или рандомный
                var colorId = cell.lizardColor != -1 ? cell.lizardColor : ChipSet.GetRandomLizardId();
                // Colour priority: lizardStartColor when non-negative, else lizardColor unless it
                // is -1, else a random id; with lizardColor -1 and start colour 2 the result is
                // "Lizard2" and field.chips gets 3.
                if (cell.lizardStartColor >= 0) colorId = cell.lizardStartColor;

                GetNewChip<Lizard>("Lizard" + colorId, slot);
                field.chips[slot.x, slot.y] = colorId + 1; // Этой командой создаём необходимый элемент матрицы field
            }
        }

        private void GenerateIceberg(Slot slot, CellData cell)
        {
            if (cell.iceberg)
            {
                var iceberg = GetNewChip<Iceberg>("Iceberg", slot);
                iceberg.Initialize(cell.icebergMaxFreezeLevel
                    , cell.icebergBlockLevel
                    , cell.icebergSpawnCount);
                // Spans 2x2 slots like the chest, with the main chip in the lower-left slot.
                InitMultiChip<Iceberg>(slot, 2);
            }
        }

        private void GenerateCandle(Slot slot, CellData cell)
        {
            if (cell.candle)
            {
                GetNewChip<Candle>("Candle", slot);
            }
        }

        private void GenerateToaster(Slot slot, CellData cell)
        {
            if (cell.toaster)
            {
                GetNewChip<Toaster>("Toaster", slot);
            }
        }

        private void GenerateCoffeeTray(Slot slot, CellData cell)
        {
            if (cell.coffeeTray)
            {
                var tray = GetNewChip<CoffeeTray>("CoffeeTray", slot);
                tray.Initialize();
                // The scale is set back to one after the neighbouring slots are linked.
                InitMultiChip<CoffeeTray>(slot, 2);
                tray.transform.localScale = Vector3.one;
            }
        }

        private void GenerateBoat(Slot slot, CellData cell)
        {
            // Only boat ids 0 to 6 create a boat; field.chips then holds id + 1, for example 4 for
            // boat 3.
            if (cell.boatId < 0 || cell.boatId > 6) return;

            var boat = GetNewChip<Boat>("Boat", slot);
            field.chips[slot.x, slot.y] = cell.boatId + 1; // Этой командой создаём необходимый элемент матрицы field
            boat.Initialize(cell.boatId, cell.boatEnergy, cell.boatMoveSide);
        }

        private void GenerateMoss(Slot slot, CellData cell)
        {
            // The moss skin id from the cell is passed straight to Initialize.
            if (!cell.moss) return;

            var moss = GetNewChip<Moss>("Moss", slot);
            moss.Initialize(cell.mossSkinId);
        }

        private void GenerateRandomBerries()
        {
            // The field template fills its chip ids first, and only slots that exist and still
            // hold no chip are filled from them.
            field.FirstChipGeneration();
            for (var i = 0; i < field.width; ++i)
            {
                for (var j = 0; j < field.height; ++j)
                {
                    var sl = slots[i, j];
                    if (sl == null || sl.GetChip())
                        continue;

                    var cell = fieldData.GetCell(i, field.height - j - 1);
                    var fruitId = field.GetChip(i, j);
                    if (fruitId < 0) continue;
                    // Same accepted range as GenerateBerry: 0 to 5 and 10; the star flag still
                    // comes from the level cell.
                    if (fruitId >= 6 && fruitId != 10) continue;

                    if (cell.star)
                        GetNewChip<BerryWithStar>("BerryWS" + fruitId, sl);
                    else
                        GetNewChip<Berry>("Berry" + fruitId, sl);
                }
            }
        }

        /// <summary>
        /// Abilities go onto the chip when the slot has one, otherwise onto the slot, so stone,
        /// water and slot-level blocks only appear on chip-less slots.
        /// </summary>
        private void GenerateAbilities()
        {
            for (var i = 0; i < field.width; ++i)
            {
                for (var j = 0; j < field.height; ++j)
                {
                    if (!field.slots[i, j])
                        continue;

                    //левый нижний угол
                    var cell = fieldData.GetCell(i, field.height - j - 1);
                    var sl = GetSlot(i, j);
                    var chip = sl.GetChip();
                    if (chip != null)
                        SetAbilitiesForChip(chip, cell);
                    else
                        SetAbilitiesForSlot(sl, cell);
                }
            }
        }

        private void SetAbilitiesForChip(Chip chip, CellData cell)
        {
            SetLock(chip, cell.locks);
            SetSoil(chip, cell.soil);
            SetIce(chip, cell.ice);

            // Only colourless blocks become an ability here; coloured ones were already turned
            // into ColorBlock chips.
            if (cell.blockColor < 0 && cell.block > 0)
            {
                var newBlock = GetNewAbility<Block>("Block", chip);
                newBlock.Initialize(cell.block);
            }

            if (cell.yogurt > 0)
            {
                var newYogurt = GetNewAbility<Yogurt>("Yogurt", chip);
                newYogurt.Initialize();
            }

            if (cell.snail)
            {
                var snail = GetNewAbility<Snail>("Snail", chip);
                // Snail receives the whole cell rather than single values.
                snail.Initialize(cell);
            }

            if (cell.butterfly)
            {
                GetNewAbility<ButterflyAbility>("Butterfly", chip);
            }
        }

        private void SetAbilitiesForSlot(Slot slot, CellData cell)
        {
            // Block, rock and water are checked independently, so one cell can receive several of
            // them.
            if (cell.block > 0)
            {
                var newBlock = GetNewAbility<Block>("Block", slot);
                newBlock.Initialize(cell.block);
            }

            if (cell.rock > 0)
            {
                var newStone = GetNewAbility<Stone>("Stone", slot);
                newStone.Initialize(cell.rock);
                // parentSlot is assigned after Initialize, so Initialize cannot rely on it.
                newStone.parentSlot = slot;
            }

            if (cell.water)
            {
                var newWater = GetNewAbility<Water>("Water", slot);
                newWater.Initialize(cell.whole);
                newWater.slot = slot;
            }
        }

        /// <summary>
        /// Public so gameplay can lock a chip later; zero or negative power adds nothing. SetIce
        /// and SetSoil follow the same rule.
        /// </summary>
        public void SetLock(Chip chip, int lockPow = 0)
        {
            if (lockPow > 0)
            {
                var abl = GetNewAbility<LockAbility>("LockAbility", chip);
                abl.Initialize(lockPow);
            }
        }

        public void SetIce(Chip chip, int shellPow = 0)
        {
            if (shellPow > 0)
            {
                var ice = GetNewAbility<Ice>("Ice", chip);
                ice.Initialize(shellPow);
            }
        }

        public void SetSoil(Chip chip, int soilPow = 0)
        {
            if (soilPow > 0)
            {
                var newSoil = GetNewAbility<Soil>("Soil", chip);
                newSoil.Initialize(soilPow);
            }
        }

        private void GenerateWall(Slot slot, CellData cell)
        {
            // Each border flag is handled on its own, so one cell can get up to four walls.
            if (cell.borderRight)
                AddNewWall(slot, Side.Right);

            if (cell.borderLeft)
                AddNewWall(slot, Side.Left);

            if (cell.borderUp)
                AddNewWall(slot, Side.Top);

            if (cell.borderDown)
                AddNewWall(slot, Side.Bottom);
        }

        private void AddNewWall(Slot sl, Side side)
        {
            // A side that already has a wall is left alone, so repeated flags or a neighbour's
            // mirror wall never stack.
            if (sl.GetWall(side))
                return;

            var wall = GetNewWall("Wall", sl);
            wall.Initialize(side);

            //Если у соседней ячейки хотя бы одна сторона имеет стену, в которую упирается данная корректируем representation стен соседней ячейки
            var neighbourSlot = sl[side];
            // The neighbour gets a matching wall on the mirrored side with its art hidden, so both
            // slots block that edge while it is drawn once; a right wall on (2,3) adds a hidden
            // left wall on (3,3).
            if (neighbourSlot && !neighbourSlot.GetWall(Utils.MirrorSide(side)))
            {
                wall = GetNewWall("Wall", neighbourSlot);
                wall.Initialize(Utils.MirrorSide(side));
                wall.art.gameObject.SetActive(false);
            }
        }

        private void GenerateGrass(Slot slot, CellData cell)
        {
            // Any positive leaf value creates grass with that value.
            if (cell.leaf > 0)
            {
                var grass = GetNewSubstrate<Grass>("Grass", slot);
                grass.Initialize(cell.leaf);
            }
        }

        private void GenerateAnimalRoad(Slot slot, CellData cell)
        {
            if (cell.subId == (int) GEnums.Type.AnimalRoad)
            {
                var newAnimalRoad = GetNewSubstrate<AnimalRoad>("AnimalRoad", slot);
                // The name carries both ids, so animal 1 with road 4 becomes "AnimalRoad1_4".
                newAnimalRoad.name = "AnimalRoad" + cell.animalId + "_" + cell.animalRoadId;
                newAnimalRoad.Initialize(cell.animalId, cell.animalRoadId);
            }
        }

        private void GenerateLizardHole(Slot slot, CellData cell)
        {
            // The hole is created for both birth kinds, unlike the lizard chip.
            if (cell.lizardBirth || cell.lizardExtBirth)
            {
                var newAnimalRoad = GetNewSubstrate<LizardHole>("LizardHole", slot);
                newAnimalRoad.Initialize(cell.lizardStartColor, cell.lizardColor, cell.lizardExtBirth);
            }
        }

        // Генератор ячеек для получения очков
        private void GenerateCollector(Slot slot, CellData cell)
        {
            // Any cell flagged as collector gets one.
            if (cell.isColletor)
                GetNewSubstrate<Collector>("Collector", slot);
        }

        private void GenerateTransporter(Slot slot, CellData cell)
        {
            // Both the stream flag and a positive stream number are required.
            if (!cell.streamCel)
                return;


            if (cell.streamNum <= 0)
                return;

            var teleport = GetNewSubstrate<Transporter>("Transporter", slot);
            teleport.Initialize(cell.streamNum, cell.streamLenght, cell.streamSide);
        }

        private void GeneratePortal(Slot slot, CellData cell)
        {
            // Any non-zero value makes a portal; ConnectPortals pairs values that are negatives of
            // each other.
            if (cell.rabbitHole == 0)
                return;

            var portal = GetNewSubstrate<Portal>("Portal", slot);
            portal.portald = cell.rabbitHole;
        }

        // Здесь происходит создание обходных путей для перемещения элементов между ячейками поля
        private void ProcessTileConnections()
        {
            // Runs after all substrates and chips exist, and water borders are detected last so
            // every slot-level Water is already present.
            ConnectPortals();
            ConnectAnimalsRoad();
            ConnectTransporters();

            //Обрабатываем границы для Water после окончания создания объектов поля	
            var sls = GetSlotAbilities<Water>();
            foreach (var water in sls)
            {
                water.DetectBorders();
            }
        }

        /// <summary>
        /// Each portal links to the first portal holding its negated value, for example 3 with -3;
        /// zero never occurs, so a portal cannot match itself. With duplicates, such as two 3s and
        /// one -3, the -3 ends linked to whichever 3 was processed last. Initialize runs on every
        /// portal, linked or not.
        /// </summary>
        private void ConnectPortals()
        {
            var portals = GetSubstrates<Portal>();
            foreach (var p1 in portals)
            {
                foreach (var p2 in portals)
                {
                    if (p1.portald != -p2.portald)
                        continue;

                    p1.Connected = p2;
                    p2.Connected = p1;
                    break;
                }

                p1.Initialize();
            }
        }

        /// <summary>
        /// Only non-target animals collect roads; each gets every road with its animId in allSlots
        /// order before InitializeRoad.
        /// </summary>
        private void ConnectAnimalsRoad()
        {
            var roads = GetSubstrates<AnimalRoad>();
            var animals = GetChips<Animal>().FindAll(x => x.isTarget == false);
            foreach (var animal in animals)
            {
                foreach (var road in roads)
                {
                    if (animal.animId == road.animId)
                        animal.road.Add(road);

                    // Runs for every road on each animal's pass, not only for matching roads.
                    road.UpdateBorders();
                }

                animal.InitializeRoad();
            }
        }

        private void ConnectTransporters()
        {
            var transporters = GetSubstrates<Transporter>();
            // Sorted by trNum, then trId, so each chain is contiguous and ordered by id.
            transporters.Sort((a, b) => (a.trNum != b.trNum) ? a.trNum - b.trNum : a.trId - b.trId);

            var groupedItems = new List<List<Transporter>>();
            // The sentinel starts the first group on the first transporter.
            var lastId = -100;
            for (var i = 0; i < transporters.Count; i++)
            {
                if (lastId != transporters[i].trNum)
                {
                    lastId = transporters[i].trNum;
                    groupedItems.Add(new List<Transporter>());
                }

                groupedItems[groupedItems.Count - 1].Add(transporters[i]);
            }

            for (var i = 0; i < groupedItems.Count; i++)
            {
                for (var j = 0; j < groupedItems[i].Count; j++)
                {
                    var transporter = groupedItems[i][j];
                    // Each group becomes a ring: for ids 0, 1, 2, transporter 0 gets Prev 2 and
                    // Next 1, and 2 gets Next 0; a group of one links to itself both ways.
                    transporter.Prev = j <= 0
                        ? groupedItems[i][groupedItems[i].Count - 1]
                        : groupedItems[i][j - 1];
                    transporter.Next = j >= groupedItems[i].Count - 1 ? groupedItems[i][0] : groupedItems[i][j + 1];
                    transporter.Initialize();
                }
            }
        }

        public Chip GetNewRandomChip(Slot s)
        {
            // Ids below 6 and 10 give plain berries, 40 to 46 give starred berries with id - 40
            // (43 gives "BerryWS3"); any other id not matched below returns null without creating
            // anything.
            var id = ChipSet.GetRandomChipId();
            // For umbrella and cellphone ids the chip is created, initialized and returned.
            if (id < 6 || id == 10)
                return GetNewChip<Berry>("Berry" + id, s);

            if (id == (int) GEnums.Type.Nut)
                return GetNewChip<Nut>("Nut", s);

            if (id == (int) GEnums.Type.Juice)
                return GetNewChip<Juice>("Juice", s);

            if (id == (int) GEnums.Type.Umbrella)
            {
                var umbrella = GetNewChip<Umbrella>("Umbrella", s);
                umbrella.Initialize(2, ChipSet.GetRandomColorId());
                return umbrella;
            }

            if (id == (int) GEnums.Type.Cellphone)
            {
                var cellphone = GetNewChip<Cellphone>("Cellphone", s);
                cellphone.Initialize(1, ChipSet.GetRandomColorId());
                return cellphone;
            }

            if (id >= 40 && id <= 46)
                return GetNewChip<BerryWithStar>("BerryWS" + (id - 40), s);

            return null;
        }

        #region Чипы и Аблилки

        #region Abilities

        /// <summary>
        /// The slot version plays no sound; the chip version below plays the ability's appear clip.
        /// </summary>
        public T GetNewAbility<T>(string itemName, Slot s) where T : Ability
        {
            var item = ContentAssistant.Instance.GetItem<T>(itemName);
            item.name = itemName;

            s.AddAbility(item, true);
            return item;
        }

        public T GetNewAbility<T>(string itemName, Chip chip) where T : Ability
        {
            var item = ContentAssistant.Instance.GetItem<T>(itemName);
            item.name = itemName;

            chip.AddAbility(item, true);
            AudioAssistant.Instance.Shot(item.AudioFXData.AppearClipName);
            return item;
        }
        #endregion

        /// <summary>
        /// With a null parent the chip is created but neither parented nor set into a slot; the
        /// appear sound plays either way.
        /// </summary>
        public T GetNewChip<T>(string itemName, Slot parent) where T : Chip
        {
            var item = ContentAssistant.Instance.GetItem<T>(itemName);
            item.name = itemName;

            if (parent)
            {
                item.transform.SetParent(parent.transform);
                // During the first build the chip is zeroed in local space under its slot; later
                // spawns copy the slot's world position.
                if (_firstGeneration)
                    item.transform.localPosition = Vector3.zero;
                else
                    item.transform.position = parent.transform.position;
                parent.SetChip(item);
            }

            AudioAssistant.Instance.Shot(item.AudioFXData.AppearClipName);
            return item;
        }

        /// <summary>
        /// The parent must not be null: it is dereferenced for the name, the transform and
        /// registration. The name carries coordinates, such as "Grass_3x5".
        /// </summary>
        public T GetNewSubstrate<T>(string itemName, Slot parent) where T : Substrate
        {
            var item = ContentAssistant.Instance.GetItem<T>(itemName);
            item.name = itemName + "_" + parent.x + "x" + parent.y;

            item.slot = parent;
            item.transform.SetParent(parent.transform);
            item.transform.position = parent.transform.position;
            parent.AddSubstrate(item);
            return item;
        }

        /// <summary>
        /// Built like a substrate but registered through AddWall, which is what GetWall in
        /// AddNewWall reads.
        /// </summary>
        public Wall GetNewWall(string itemName, Slot parent)
        {
            var item = ContentAssistant.Instance.GetItem<Wall>(itemName);
            item.name = itemName + "_" + parent.x + "x" + parent.y;

            item.slot = parent;
            item.transform.SetParent(parent.transform);
            item.transform.position = parent.transform.position;
            parent.AddWall(item);
            return item;
        }

        #endregion

        /// <summary>
        /// x and y must address an existing slot, since the result of GetSlot is used without a
        /// check; the old chip is hidden first and a "Bomb_R" + radius bomb takes its place.
        /// </summary>
        public Bomb AddPowerup(int x, int y, int radius, bool withEffect = false)
        {
            var sl = GetSlot(x, y);
            if (sl.GetChip())
                sl.GetChip().HideChip();

            if (withEffect)
                PoolManager.Instance.BombEmergenceEffect_Pool.GetObject().Spawn(null, sl.transform.position);

            return GetNewChip<Bomb>("Bomb_R" + radius, sl);
        }

        /// <summary>
        /// The powerup appears after the delay without the emergence effect; Unity stops the
        /// coroutine if this object is disabled or destroyed first.
        /// </summary>
        public void AddPowerupWithDelay(int x, int y, int radius, float delay)
        {
            StartCoroutine(AddPowerupWithDelayRoutine(x, y, radius, delay));
        }

        private IEnumerator AddPowerupWithDelayRoutine(int x, int y, int radius, float delay)
        {
            yield return new WaitForSeconds(delay);
            AddPowerup(x, y, radius);
        }

        /// <summary>
        /// For multiplier 2 each loop runs once, linking the right (x+1, y), upper (x, y+1) and
        /// diagonal (x+1, y+1) slots to the main chip after hiding their own chips. Those slots
        /// must exist.
        /// </summary>
        private void InitMultiChip<T>(Slot mainSl, int multiplier) where T : Chip
        {
            var mainChip = mainSl.GetChip<T>();
            Slot targetSl;
            for (var i = 1; i < multiplier; i++)
            {
                targetSl = GetSlot(mainSl.x + i, mainSl.y);
                if (targetSl.GetChip())
                    targetSl.GetChip().HideChip();

                targetSl.SetChipLink(mainChip);
            }

            for (var i = 1; i < multiplier; i++)
            {
                targetSl = GetSlot(mainSl.x, mainSl.y + i);
                if (targetSl.GetChip())
                    targetSl.GetChip().HideChip();

                targetSl.SetChipLink(mainChip);
            }

            for (var i = 1; i < multiplier; i++)
            {
                targetSl = GetSlot(mainSl.x + i, mainSl.y + i);
                if (targetSl.GetChip())
                    targetSl.GetChip().HideChip();

                targetSl.SetChipLink(mainChip);
            }
        }

        public Bomb ReplaceRandomChipToPowerup(int radius, Predicate<Slot> condition, bool withEffect = false)
        {
            // No filter, so every slot is a candidate; null when none meets the condition.
            var sl = GetRandomSlot(null, condition);
            if (sl != null)
                return AddPowerup(sl.x, sl.y, radius, withEffect);
            return null;
        }

        public BombRocket ReplaceRandomChipToBombRocket(Predicate<Slot> condition, int power)
        {
            var sl = GetRandomSlot(null, condition);
            if (sl != null)
            {
                if (sl.GetChip())
                    sl.GetChip().HideChip();

                var rocket = GetNewChip<BombRocket>("Bomb_Rocket", sl);
                rocket.Initialize(power);
                return rocket;
            }

            return null;
        }

        /// <summary>
        /// The condition must only accept slots holding a chip, because HideChip is called on it
        /// directly.
        /// </summary>
        public Chip ReplaceRandomChipToRainbow(Predicate<Slot> condition)
        {
            var sl = GetRandomSlot(null, condition);
            if (sl != null)
            {
                sl.GetChip().HideChip();
                return GetNewChip<Rainbow>("Rainbow", sl);
            }

            return null;
        }

        /// <summary>
        /// Samples slots without replacement, so each is tried at most once: with 3 slots, a failed
        /// pick at index 1 is removed and the next pick is among 2. The simple flag is passed as
        /// CanReplaceChip's berry parameter.
        /// </summary>
        public Slot GetRandomSlotToReplaceChip(bool simple, bool withoutTransporters = false)
        {
            var limit = allSlots.Count;
            var source = new List<Slot>(allSlots);
            Slot slot = null;
            var id = 0;
            while (limit > 0)
            {
                id = UnityEngine.Random.Range(0, limit);
                slot = source[id];
                if (CanReplaceChip(slot, simple, withoutTransporters))
                    return slot;
                
                source.RemoveAt(id);
                limit--;
            }

            return null;
        }

        /// <summary>
        /// A null condition returns a copy of the whole source; otherwise matches come out in
        /// reverse source order.
        /// </summary>
        public List<Slot> GetSlotlist(List<Slot> source, Predicate<Slot> condition)
        {
            List<Slot> result = null;
            if (condition != null)
            {
                result = new List<Slot>();
                Slot slot = null;
                for (var i = source.Count - 1; 0 <= i; i--)
                {
                    slot = source[i];
                    if (condition(slot))
                        result.Add(slot);
                }
            }
            else
                result = new List<Slot>(source);

            return result;
        }


        /// <summary>
        /// Appends to the caller's list without clearing it; the condition must not be null.
        /// </summary>
        public void GetSlotlist(List<Slot> source, Predicate<Slot> condition, ref List<Slot> result)
        {
            Slot slot = null;
            for (var i = source.Count - 1; 0 <= i; i--)
            {
                slot = source[i];
                if (condition(slot))
                    result.Add(slot);
            }
        }

        /// <summary>
        /// filter narrows the candidates first (in reverse order); condition is then tested on
        /// random picks without replacement and must not be null.
        /// </summary>
        public Slot GetRandomSlot(Predicate<Slot> filter, Predicate<Slot> condition)
        {
            List<Slot> source = null;

            if (filter != null)
            {
                Slot slot = null;
                source = new List<Slot>();
                for (var i = allSlots.Count - 1; i >= 0; i--)
                {
                    slot = allSlots[i];
                    if (filter(slot))
                        source.Add(slot);
                }
            }
            else
                source = new List<Slot>(allSlots);

            var limit = source.Count;
            Slot findSlot = null;
            int id = 0;
            while (limit > 0)
            {
                id = UnityEngine.Random.Range(0, limit);
                findSlot = source[id];
                if (condition(findSlot))
                    return findSlot;

                source.RemoveAt(id);
                limit--;
            }

            return null;
        }

        /// <summary>
        /// Returns up to needCount random matches, fewer if not enough exist, and null when none
        /// match. A needCount of 0 or less still returns one slot, because the count check follows
        /// the first add.
        /// </summary>
        public List<Slot> GetRandomSlots(Predicate<Slot> condition, int needCount)
        {
            var source = new List<Slot>(allSlots);

            var result = new List<Slot>();

            var limit = source.Count;
            Slot findSlot = null;
            int id = 0;
            int counter = 0;
            while (limit > 0)
            {
                id = UnityEngine.Random.Range(0, limit);
                findSlot = source[id];
                if (condition(findSlot))
                {
                    result.Add(findSlot);
                    if ((++counter) >= needCount)
                        return result;
                }

                source.RemoveAt(id);
                limit--;
            }

            return counter > 0 ? result : null;
        }

        /// <summary>
        /// Direct neighbours are tried before diagonals (right, left, up, down, then the four
        /// corners), so the first match favours an adjacent slot.
        /// </summary>
        public Slot GetSlotAround(Slot slot, Predicate<Slot> condition)
        {
            var nSlot = GetSlot(slot.x + 1, slot.y);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x - 1, slot.y);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x, slot.y + 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x, slot.y - 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x + 1, slot.y + 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x - 1, slot.y - 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x + 1, slot.y - 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            nSlot = GetSlot(slot.x - 1, slot.y + 1);
            if (nSlot && condition(nSlot))
                return nSlot;

            return null;
        }

        /// <summary>
        /// Visits the same eight neighbours in the same order as GetSlotAround, skipping missing
        /// ones.
        /// </summary>
        public void ApplySlotsAround(Slot slot, Action<Slot> action)
        {
            var nSlot = GetSlot(slot.x + 1, slot.y);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x - 1, slot.y);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x, slot.y + 1);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x, slot.y - 1);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x + 1, slot.y + 1);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x - 1, slot.y - 1);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x + 1, slot.y - 1);
            if (nSlot)
                action(nSlot);

            nSlot = GetSlot(slot.x - 1, slot.y + 1);
            if (nSlot)
                action(nSlot);
        }

        /// <summary>
        /// Определяет есть ли рядом с данной ячейкой хотябы одна, подходящая по условию
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool IsAnyNearSlot(Slot slot, Predicate<Slot> condition)
        {
            // Only the four direct sides are checked, through the slot's own side lookup.
            if (slot[Side.Left] != null && condition(slot[Side.Left]))
                return true;

            if (slot[Side.Right] != null && condition(slot[Side.Right]))
                return true;

            if (slot[Side.Top] != null && condition(slot[Side.Top]))
                return true;

            if (slot[Side.Bottom] != null && condition(slot[Side.Bottom]))
                return true;

            return false;
        }

        /// <summary>
        /// Indices are read without bounds checks, so both positions must lie inside the field.
        /// </summary>
        public bool CanMakeSwap(int fromX, int fromY, int toX, int toY, bool powerup = false)
        {
            //если все необходимые слоты существуют
            if (!field.slots[fromX, fromY])
                return false;

            if (!field.slots[toX, toY])
                return false;

            // Equal field.chips entries block a normal swap: two berries with id 3 cannot swap,
            // and neither can two slots both marked -1.
            if (!powerup && field.chips[fromX, fromY] == field.chips[toX, toY])
                return false;

            var slA = GetSlot(fromX, fromY);
            var slB = GetSlot(toX, toY);

            var chipA = slA.GetChip();
            var chipB = slB.GetChip();
            if (chipA == null)
                return false;
            if (chipB == null)
                return false;

            // Both chips must exist and neither may have LockSwap, and neither slot may be locked.
            if (chipA.LockSwap || chipB.LockSwap)
                return false;

            if (slA.locked || slB.locked)
                return false;

            return true;
        }

        /// <summary>
        /// A slot counts as locked when it is locked, has LockReplace, or, when asked, carries a
        /// Transporter.
        /// </summary>
        public bool IsSlotLocked(Slot slot, bool withoutTransporters = false)
        {
            if (slot.locked)
                return true;

            if (slot.LockReplace)
                return true;

            if (withoutTransporters && slot.GetSubstrate<Transporter>())
                return true;

            return false;
        }

        /// <summary>
        /// Needs a chip that is neither replace-locked nor matching; with berry set it must also be
        /// a Berry.
        /// </summary>
        public bool CanReplaceChip(Slot slot, bool berry = false, bool withoutTransporters = false)
        {
            if (IsSlotLocked(slot, withoutTransporters)) return false;

            var chip = slot.GetChip();
            if (slot.LockReplace || !chip || chip.LockReplace || chip.matching) return false;

            if (berry && !(chip is Berry)) return false;

            return true;
        }

        /// <summary>
        /// Unlike CanReplaceChip, an empty slot passes; a chip that is collapsing into a powerup
        /// blocks it.
        /// </summary>
        public bool CanSetChip(Slot slot, bool berry = false, bool withoutTransporters = false)
        {
            if (IsSlotLocked(slot, withoutTransporters))
                return false;

            var chip = slot.GetChip();
            if (chip != null)
            {
                if (chip.LockReplace || chip.matching || chip.collapseToPowerup) return false;
                if (berry && !(chip is Berry)) return false;
            }

            return true;
        }

        /// <summary>
        /// Requires a chip that is not matching or swap-locked; the chip's LockReplace is not
        /// checked here.
        /// </summary>
        public bool IsChipFree(Slot slot, bool berry = false, bool withoutTransporters = false)
        {
            if (IsSlotLocked(slot, withoutTransporters))
                return false;

            var chip = slot.GetChip();
            if (chip == null || chip.matching || chip.LockSwap)
                return false;

            if (berry && !(chip is Berry))
                return false;

            return true;
        }

        // Проверяет возможность использовать победный свап (замена победной фишки на фишку соседнюю) c DragController.
        public bool IsRainbowCanSwap(Slot slot)
        {
            // True as soon as one of the four sides has an unlocked slot with a swappable chip
            // that is neither matching nor Juice.
            if (IsSlotLocked(slot))
                return false;

            if (slot[Side.Top] && !IsSlotLocked(slot[Side.Top]))
            {
                var chip = slot[Side.Top].GetChip();
                if (chip && !chip.LockSwap && !chip.matching && !(chip is Juice))
                    return true;
            }

            if (slot[Side.Bottom] && !IsSlotLocked(slot[Side.Bottom]))
            {
                var chip = slot[Side.Bottom].GetChip();
                if (chip && !chip.LockSwap && !chip.matching && !(chip is Juice))
                    return true;
            }

            if (slot[Side.Left] && !IsSlotLocked(slot[Side.Left]))
            {
                var chip = slot[Side.Left].GetChip();
                if (chip && !chip.LockSwap && !chip.matching && !(chip is Juice))
                    return true;
            }

            if (slot[Side.Right] && !IsSlotLocked(slot[Side.Right]))
            {
                var chip = slot[Side.Right].GetChip();
                if (chip && !chip.LockSwap && !chip.matching && !(chip is Juice))
                    return true;
            }

            return false;
        }

        #region GET SLOTS

        /// <summary>
        /// field.GetSlot is consulted before the grid, so null comes back for cells without a slot.
        /// </summary>
        public Slot GetSlot(int x, int y)
        {
            if (!field.GetSlot(x, y))
                return null;

            return slots[x, y];
        }

        /// <summary>
        /// Each map row is an offset pair [dx, dy]; for example at (8, 0) on a width-9 field,
        /// offset (1, 0) is skipped as out of range and (0, 1) is kept if that slot exists.
        /// </summary>
        public List<Slot> GetSlotsForMap(int x, int y, int[,] map)
        {
            var width = field.width;
            var height = field.height;

            var count = map.GetLength(0);
            var result = new List<Slot>();

            for (var i = 0; i < count; i++)
            {
                var targetX = x + map[i, 0];
                var targetY = y + map[i, 1];
                if (targetX < 0 || targetX >= width || targetY < 0 || targetY >= height)
                    continue;

                var slot = slots[targetX, targetY];
                if (slot)
                    result.Add(slot);
            }

            return result;
        }

        /// <summary>
        /// Returns null through GetSlot when the neighbour on that side has no slot.
        /// </summary>
        public Slot GetNearSlot(int x, int y, Side side)
        {
            var sideX = Utils.SideOffsetX(side);
            var sideY = Utils.SideOffsetY(side);
            return GetSlot(x + sideX, y + sideY);
        }

        #endregion
    }
}
