using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; the empty Unity callbacks do nothing.
/// </summary>
public class UIStreakItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
