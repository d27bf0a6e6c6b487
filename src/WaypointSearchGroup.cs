/*
 * Component exposing a read-only id that is set in the inspector.
 */
using UnityEngine;

public class WaypointSearchGroup : MonoBehaviour
{
    [SerializeField]
    private string _id;

    public string Id
    {
        get
        {
            return _id;
        }
    }
}
