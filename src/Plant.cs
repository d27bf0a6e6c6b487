using UnityEngine;

/// <summary>
/// One plant of a plantation: its growing stages, of which the one at the state index is shown.
/// </summary>
public class Plant : MonoBehaviour
{
    public GameObject[] growingStages = new GameObject[0];

    public void ChangeGrowingState(int stateIndex)
    {
        for (int i = 0; i < growingStages.Length; i++)
        {
            growingStages[i].SetActive(i == stateIndex);
        }
    }
}
