/*
 * Keeps this object under the hips on every frame: x stays at 0, while y and z follow the hips'
 * local position.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour
{

    [SerializeField] GameObject hips;
    void Update()
    {

       if(hips!=null)
        {
            gameObject.transform.localPosition = new Vector3(0, hips.transform.localPosition.y, hips.transform.localPosition.z);
        }
    }

}
