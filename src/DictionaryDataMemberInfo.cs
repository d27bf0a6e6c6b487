using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; it has no behaviour.
/// </summary>
public class DictionaryDataMemberInfo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
