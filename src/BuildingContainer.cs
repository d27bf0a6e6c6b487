using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

/// <summary>
/// A building with an interior: the interior icon over IconAttachPoint switches between the front
/// and the interior view once ConditionsData's conditions hold.
/// </summary>
public class BuildingContainer : MonoBehaviour
{
    [Serializable]
    public class InteriorConditions
    {
        public List<ConditionNode> conditions = new List<ConditionNode>();
    }

    public string Name;
    public GameObject IconAttachPoint;
    public InteriorConditions ConditionsData = new InteriorConditions();

    [SerializeField]
    private GameObject _front;
    [SerializeField]
    private GameObject _interior;

    public void SwitchInteriorView(bool open)
    {
        _front.SetActive(!open);
        _interior.SetActive(open);
    }
}
