using UnityEngine;

public class DestroyDelay : MonoBehaviour
{

    [SerializeField] private float delay = 3;

    // Use this for initialization
    void Start()
    {
        // Destroys the object this many seconds after Start.
        Destroy(gameObject, delay);
    }
}
