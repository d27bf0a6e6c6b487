using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace M3Creator
{
    public class LevelCreator : MonoBehaviour
    {
        [SerializeField] string pathToLevels = "/SettingsBundles/Levels/Default";
        [SerializeField] InputField _levelNumInp;
        [SerializeField] InputField[] _fruitsChanceInp;
        [SerializeField] string sceneToLoad = "GameStart";
        public Goal[] goalsTemplate;
        public bool integrateToProject = false;
        public List<IdSet> chipSets;
        public List<IdSet> abilitySets;
        public List<IdSet> substrateSets;

        void Start()
        {
            integrateToProject = false;
        }

        public void CreateLevel()
        {
            if (string.IsNullOrEmpty(_levelNumInp.text))
            {
                DebugConsole.LogError("Please enter level to create level xml!");
                return;
            }

            int lvlNum;
            if (int.TryParse(_levelNumInp.text,out lvlNum))
            {
                _levelNumInp.text = "" + string.Format("{0:000}", lvlNum);
            }

            Cell[,] field = M3CreatorController.Instance.GetField();
            Vector2Int fieldSize = M3CreatorController.Instance.GetFieldSize();

            string lvlName = "st" + _levelNumInp.text + ".xml";

            XDocument saveData = new XDocument();
            XElement root = new XElement("root");
            XElement levelSet = new XElement("Level");

            Goal[] currentGoals = M3CreatorController.Instance.GetGoals();
            for (int i = 0; i < currentGoals.Length; i++)
            {
                XElement goal = new XElement(currentGoals[i].elementName);
                for (int j = 0; j < currentGoals[i].attributes.Length; j++)
                {
                    XmlAddAttribute goalAtt = currentGoals[i].attributes[j];
                    if (!CanWriteAttribute(goalAtt.attValue))
                        continue;

                    goal.Add(new XAttribute(goalAtt.attName, goalAtt.attValue));
                }
                levelSet.Add(goal);
            }

            XElement fruits = new XElement("Fruits");
            for (int i = 0; i < _fruitsChanceInp.Length; i++)
            {
                if (int.Parse(_fruitsChanceInp[i].text) > 0)
                {                         
                    int fruitCol = i != _fruitsChanceInp.Length - 1 ? i : 10;
                    fruits.Add(new XElement("fruit", new XAttribute("color", fruitCol),
                        new XAttribute("chance", _fruitsChanceInp[i].text)));
                }
            }
            levelSet.Add(fruits);

            for (int i = fieldSize.y - 1; i >= 0; i--)
            {
                XElement row = new XElement("Row");
                for (int j = 0; j < fieldSize.x; j++)
                {
                    XElement clmn = new XElement("Clmn");
                    Cell cell = field[j, i];
                    if (cell.isCellActive)
                    {
                        clmn.Add(new XAttribute("cell", cell.isCellActive));

                        for (int k = 0; k < cell.substrates.Count; k++)
                        {
                            BaseSubstrate substrate = cell.substrates[k];
                            for (int t = 0; t < substrate.attributes.Length; t++)
                            {
                                substrate.AddAttributeToXML(clmn, substrate.attributes[t]);
                            }
                        }
                        BaseChip chip = cell.GetChip();
                        if (chip)
                        {
                            for (int k = 0; k < chip.attributes.Length; k++)
                            {
                                chip.AddAttributeToXML(clmn, chip.attributes[k]);
                            }
                            foreach (BaseAbility ab in chip.abilities.Values)
                            {
                                if (ab.attributes != null)
                                {
                                    for (int k = 0; k < ab.attributes.Length; k++)
                                    {
                                        ab.AddAttributeToXML(clmn, ab.attributes[k]);
                                    }
                                }
                            }
                        }
                        if (cell.isCellBirth)
                        {
                            clmn.Add(new XAttribute("birth", cell.isCellBirth));
                        }
                    }

                    foreach (BaseAbility ab in cell.abilities.Values)
                    {
                        if (ab.attributes != null)
                        {
                            for (int k = 0; k < ab.attributes.Length; k++)
                            {
                                ab.AddAttributeToXML(clmn, ab.attributes[k]);
                            }
                        }
                    }

                    row.Add(clmn);
                }
                levelSet.Add(row);
            }
            root.Add(levelSet);
            saveData.Add(root);
            {
                string levelPath = Application.persistentDataPath + "/Levels";

                if (integrateToProject)
                {
#if UNITY_EDITOR
                    levelPath = System.IO.Directory.GetParent(Application.dataPath) +
                                "/Assets/Resources/" + pathToLevels;
#endif
                }

                if (!System.IO.Directory.Exists(levelPath))
                {
                    System.IO.Directory.CreateDirectory(levelPath);
                }
                saveData.Save(levelPath + "/" + lvlName);
                DebugConsole.LogFormat("Уровень " + _levelNumInp.text + " успешно создан! " +
                    "Путь к файлу: " + levelPath + "/" + lvlName, Color.green);
            }
        }

        public void LoadLevel()
        {
            int lvlNum;
            if (int.TryParse(_levelNumInp.text, out lvlNum))
            {
                _levelNumInp.text = "" + string.Format("{0:000}", lvlNum);
            }

            string path = Application.persistentDataPath + "/Levels";
            string lvlName = "st" + _levelNumInp.text + ".xml";

            if (integrateToProject)
            {
#if UNITY_EDITOR
                path = System.IO.Directory.GetParent(Application.dataPath) +
                       "/Assets/Resources/" + pathToLevels;
#endif
            }

            if (!System.IO.File.Exists(path + "/" + lvlName))
            {
                DebugConsole.LogError("Level with name " + lvlName + " doesn't exist!");
                return;
            }

            M3CreatorController.Instance.ClearField();

            XDocument doc = XDocument.Load(path + "/" + lvlName);

            ProcessFruitChance(doc);
            ProcessGoals(doc);

            Vector2Int fieldSize = M3CreatorController.Instance.GetFieldSize();
            int currentRowNum = fieldSize.y - 1;
            int activePosToStart = 0;
            Cell[,] field = M3CreatorController.Instance.GetField();

            XElement[] rows = doc.Descendants("Row").ToArray();

            if (rows.Length < fieldSize.y)
            {
                for (int i = rows.Length; i < fieldSize.y; i++)
                {
                    for (int j = 0; j < fieldSize.x; j++)
                    {
                        field[j, fieldSize.y - 1 - i].ActivateCell(false);
                    }
                }
            }

            foreach (XElement row in rows)
            {
                XElement[] clmns = row.Elements().ToArray();

                activePosToStart = 0;
                if (clmns.Length < fieldSize.x)
                {
                    activePosToStart = (fieldSize.x - clmns.Length) / 2;

                    int pos = activePosToStart + clmns.Length;

                    for (int i = pos; i < fieldSize.x; i++)
                    {
                        field[i, currentRowNum].ActivateCell(false);
                    }
                    for (int i = 0; i < activePosToStart; i++)
                    {
                        field[i, currentRowNum].ActivateCell(false);
                    }
                }


                for (int i = 0; i < clmns.Length; i++)
                {
                    Cell cell = field[activePosToStart, currentRowNum];
                    activePosToStart++;


                    if (clmns[i].Attribute("cell") != null)
                    {
                        if (!cell.isCellActive)
                        {
                            cell.ActivateCell();
                        }
                    }
                    else
                    {
                        if (cell.isCellActive)
                        {
                            cell.ActivateCell(false);
                        }
                    }

                    if (clmns[i].Attribute("birth") != null)
                    {
                        cell.SetCellBirth();
                    }

                    foreach (XAttribute att in clmns[i].Attributes())
                    {
                        if ("cell".Equals(att.Name.LocalName)) continue;

                        if ("fruit".Equals(att.Name.LocalName))
                        {
                            if (clmns[i].Attributes().FirstOrDefault(x => "star".Equals(x.Name.LocalName)) != null)
                            {
                                int col = int.Parse(att.Value);
                                if (col == 10)
                                    col = 6;
                                att.Value = "" + (col + 40);
                            }
                        }
                        ProcessXMLChipsAttributes(att, cell);
                        ProcessXMLAbilitiesAttributes(att, cell);
                        ProcessXMLSubstratesAttributes(att, cell);                        
                    }
                }
                currentRowNum--;
            }
            DebugConsole.LogFormat("Уровень " + _levelNumInp.text + " успешно загружен!", Color.green);
        }

        void ProcessFruitChance(XDocument doc)
        {
            for (int i = 0; i < _fruitsChanceInp.Length; i++)
            {
                _fruitsChanceInp[i].text = "0";
            }
            IEnumerable<XElement> fruitsSetting = doc.Descendants("Fruits");
            foreach (XElement el in fruitsSetting)
            {
                IEnumerable<XElement> fruits = el.Elements();
                foreach (XElement fruit in fruits)
                {
                    int fruitInd;
                    if (int.TryParse(fruit.Attribute("color").Value, out fruitInd))
                    {
                        if (fruitInd < _fruitsChanceInp.Length)
                        {
                            _fruitsChanceInp[fruitInd].text = fruit.Attribute("chance").Value;
                        }
                    }
                    if (fruitInd == 10)
                    {
                        _fruitsChanceInp[_fruitsChanceInp.Length - 1].text = fruit.Attribute("chance").Value;
                    }
                }
            }
        }

        void ProcessGoals(XDocument doc)
        {
            M3CreatorController.Instance.GetGoalPanel().ClearAllGoals();
            for (int i = 0; i < goalsTemplate.Length; i++)
            {
                ProcessGoal(doc.Descendants(goalsTemplate[i].elementName).FirstOrDefault());
            }
        }

        void ProcessGoal(XElement el)
        {
            if (el == null) return;
            Goal template = goalsTemplate.FirstOrDefault(x => x.elementName.Equals(el.Name.ToString()));
            if (template == null) return;

            Goal goal = M3CreatorController.Instance.GetGoalPanel().AddGoal(template);
            if (goal)
            {
                IEnumerable<XAttribute> attributes = el.Attributes();
                foreach (XAttribute att in attributes)
                {
                    goal.SetValueToAtt(att.Name.LocalName, att.Value);
                }
                goal.PressTog(true);
            }
        }

        void ProcessXMLChipsAttributes(XAttribute xAtt, Cell cell)
        {
            string attName = xAtt.Name.LocalName;
            int chipId = GetChipId(attName, xAtt.Value);

            BaseChip chip = cell.GetChip();
            if (chip == null)
            {
                chip = AddChipOnField(chipId, cell);
                if (chip)
                {
                    chip.OnAttributeValueChanged(chip.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
            else
            {
                if (chip.GetAttributeIndexByName(attName) > -1)
                {
                    chip.OnAttributeValueChanged(chip.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
        }

        void ProcessXMLAbilitiesAttributes(XAttribute xAtt, Cell cell)
        {
            string attName = xAtt.Name.LocalName;
            int abilityId = GetAbilityId(attName);

            BaseAbility ability = null;
            if (cell.GetChip() != null)
            {
                if (cell.GetChip() is ColorBlockChip && attName.Equals("block"))
                {
                    return;
                }
                ability = cell.GetChip().GetAbilityById(abilityId);
            }
            if (ability == null)
            {
                ability = cell.GetAbilityById(abilityId);
            }
            if (ability == null)
            {
                ability = AddAbilityOnField(abilityId, cell);
                if (ability)
                {
                    ability.OnAttributeValueChanged(ability.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
            else
            {
                if (ability.GetAttributeIndexByName(attName) > -1)
                {
                    ability.OnAttributeValueChanged(ability.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
        }

        void ProcessXMLSubstratesAttributes(XAttribute xAtt, Cell cell)
        {
            string attName = xAtt.Name.LocalName;
            int substrateId = GetSubstrateId(attName);

            BaseSubstrate substrate = cell.GetSubstrateById(substrateId);
            if (substrate == null)
            {
                //add substrate on field with value
                substrate = AddSubstrateOnField(substrateId, cell);
                if (substrate)
                {
                    substrate.OnAttributeValueChanged(substrate.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
            else
            {
                if (substrate.GetAttributeIndexByName(attName) > -1)
                {
                    substrate.OnAttributeValueChanged(substrate.GetAttributeIndexByName(attName), xAtt.Value);
                }
            }
        }

        BaseChip AddChipOnField(int id, Cell cell)
        {
            BaseTile originChip = M3CreatorController.Instance.GetSelectionPanel().GetOriginById(id);
            if (originChip != null)
            {
                return cell.AddNewChipToCell(originChip as BaseChip);
            }
            else
            {
                if (id > -1)
                {
                    DebugConsole.LogError("Не найден оригинал для тайла с id " + id);
                }
            }
            return null;
        }

        BaseAbility AddAbilityOnField(int id, Cell cell)
        {
            BaseTile originAbility = M3CreatorController.Instance.GetSelectionPanel().GetOriginById(id);
            if (originAbility != null)
            {
                return cell.AddNewAbilityToCell(originAbility as BaseAbility);
            }
            else
            {
                if (id > -1)
                {
                    DebugConsole.LogError("Не найден оригинал для тайла с id " + id);
                }
            }
            return null;
        }

        BaseSubstrate AddSubstrateOnField(int id, Cell cell)
        {
            BaseTile originSubstrate = M3CreatorController.Instance.GetSelectionPanel().GetOriginById(id);
            if (originSubstrate != null)
            {
                return cell.AddNewSubstrateToCell(originSubstrate as BaseSubstrate);
            }
            else
            {
                if (id > -1)
                {
                    DebugConsole.LogError("Не найден оригинал для тайла с id " + id);
                }
            }
            return null;
        }

        int GetChipId(string attName, string attValue)
        {
            int chip = 0;
            int.TryParse(attValue, out chip);
            switch (attName)
            {
                case "fruit":
                    if (attValue.Equals("303"))
                    {
                        return 54;
                    }
                    else
                    {
                        return chip;
                    }
                case "bombPower":
                    return (20 + (chip));
                case "lizardCol":                    
                    if (chip == 10) chip = 6;
                    return chip <= -1 ? 80 : (80 + chip);
            }
            IdSet fin = chipSets.Find(x => x.xmlNames.Contains(attName));
            if (!fin.Equals(default(IdSet)))
            {
                return fin.tileId;
            }
            return -1;
        }

        int GetAbilityId(string attName)
        {
            IdSet fin = abilitySets.Find(x => x.xmlNames.Contains(attName));
            if (!fin.Equals(default(IdSet)))
            {
                return fin.tileId;
            }
            return -1;
        }

        int GetSubstrateId(string attName)
        {
            IdSet fin = substrateSets.Find(x => x.xmlNames.Contains(attName));
            if (!fin.Equals(default(IdSet)))
            {
                return fin.tileId;
            }
            return -1;
        }

        bool CanWriteAttribute(string val, int excInc = 0)
        {
            if (string.IsNullOrEmpty(val)) return false;

            int intVal;
            if (int.TryParse(val, out intVal) && (intVal == 0)) return false;

            bool boolVal;
            if (bool.TryParse(val, out boolVal) && (boolVal == false)) return false;

            return true;
        }
    }
}
