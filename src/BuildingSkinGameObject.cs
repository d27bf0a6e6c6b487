using UnityEngine;

/// <summary>
/// A building skin's objects by building state: each entry is shown only in its state.
/// </summary>
public class BuildingSkinGameObject : MonoBehaviour
{
    [System.Serializable]
    public class StateObject
    {
        public Building.State state;
        public GameObject gameObject;
    }

    public StateObject[] stateObjects = new StateObject[0];

    public void UpdateByState(Building.State state)
    {
        foreach (var item in stateObjects)
        {
            item.gameObject.SetActive(item.state == state);
        }
    }
}
