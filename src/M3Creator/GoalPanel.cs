/*
 * Manages the level's goals, at most four, through a dropdown whose entry 0 is a placeholder and
 * whose entry n maps to goal template n-1 from the scene's LevelCreator. Choosing a template
 * already in the list removes it, and choosing a new one adds a copy with one GoalInfo row per
 * attribute. Either way the dropdown resets to 0, and that change event is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class GoalPanel : MonoBehaviour
    {
        [SerializeField] private Goal _goalPrefab;
        [SerializeField] private GoalInfo _goalInfoPrefab;
        [SerializeField] private RectTransform _goalsRoot;
        [SerializeField] private Dropdown _dropDown;

        private Goal[] goalsTemplates;

        public List<Goal> goals = new List<Goal>();

        void Start()
        {
            // Start needs a LevelCreator in the scene to supply the templates.
            goalsTemplates = FindObjectOfType<LevelCreator>().goalsTemplate;
            _dropDown.onValueChanged.AddListener(OnGoalChose);
        }

        private void OnGoalChose(int index)
        {
            // Index 0 is the placeholder; the reset to 0 below re-enters this handler and stops
            // here.
            if (index > 0)
            {
                if (TryRemoveGoal())
                {
                    return;
                }

                // Once four goals exist, nothing is added and the dropdown stays on the chosen
                // entry.
                if (goals.Count < 4)
                {
                    AddGoal(goalsTemplates[index - 1]);

                    if (_dropDown.value != 0)
                    {
                        _dropDown.value = 0;
                    }
                }
            }
        }

        public Goal AddGoal(Goal originGoal)
        {
            var instance = Instantiate(_goalPrefab);
            instance.elementName = originGoal.elementName;
            instance.isActive = originGoal.isActive;
            instance.attributes = new XmlAddAttribute[originGoal.attributes.Length];
            instance.elemName.text = instance.elementName;
            instance.transform.SetParent(_goalsRoot);
            instance.transform.localScale = Vector3.one;
            for (int i = 0; i < originGoal.attributes.Length; i++)
            {
                instance.attributes[i] = originGoal.attributes[i];
                var att = Instantiate(_goalInfoPrefab);
                att.transform.SetParent(instance.transform);
                att.transform.localScale = Vector3.one;
                // Each row is bound to index i of the new instance, matching the order of its
                // attributes.
                att.SetData(instance, i);
            }

            goals.Add(instance);

            return instance;
        }

        private bool TryRemoveGoal()
        {
            // Goals match by elementName against the current choice; for example, dropdown value 2
            // looks for the name of template 1.
            var removable = goals.FirstOrDefault(x => x.elementName.Equals(goalsTemplates[_dropDown.value - 1].elementName));

            if (removable)
            {
                goals.Remove(removable);
                Destroy(removable.gameObject);
                if (_dropDown.value != 0)
                {
                    _dropDown.value = 0;
                }
                return true;
            }

            return false;
        }

        public void ClearAllGoals()
        {
            for (int i = 0; i < goals.Count; i++)
            {
                Destroy(goals[i].gameObject);
            }

            goals.Clear();
        }
    }
}
