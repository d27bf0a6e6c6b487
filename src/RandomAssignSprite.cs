/*
 * Editor context-menu tools that scatter decoration. One gives each source object a random sprite
 * and a jittered position. The other replaces each source object with a random prefab instance at
 * a jittered position.
 */
using UnityEngine;

public class RandomAssignSprite : MonoBehaviour
{
    [SerializeField] public GameObject[] randomPullObj;

    [SerializeField] public Sprite[] randomPullSprite;
    [SerializeField] public GameObject[] soursePull;
    [SerializeField] public float maxRandomValue;
    [ContextMenu("FillSprite")]
    void FillRandomSprite()
    {
        for(int i =0; i<soursePull.Length; i++)
        {
            // The integer form of Random.Range excludes the upper bound, so every index is valid.
            int randomIndex = Random.Range(0, randomPullSprite.Length);
            
            soursePull[i].GetComponent<SpriteRenderer>().sprite = randomPullSprite[randomIndex];
            // Moves x and y by up to maxRandomValue either way and keeps z. Example: x of 2 with a
            // max of 0.5 lands in [1.5, 2.5].
            soursePull[i].transform.position = new Vector3(Random.Range(soursePull[i].transform.position.x- maxRandomValue, soursePull[i].transform.position.x + maxRandomValue), Random.Range(soursePull[i].transform.position.y - maxRandomValue, soursePull[i].transform.position.y + maxRandomValue), soursePull[i].transform.position.z) ;

        }
    }

    [ContextMenu("FillObj")]
    void FillRandomObj()
    {
        int randomIndex;

        for (int i = 0; i < soursePull.Length; i++)
        {
            randomIndex = Random.Range(0, randomPullObj.Length);
            print(randomIndex);
            GameObject sourObj = Instantiate(randomPullObj[randomIndex],gameObject.transform);
            sourObj.transform.position = new Vector3(Random.Range(soursePull[i].transform.position.x - maxRandomValue, soursePull[i].transform.position.x + maxRandomValue), Random.Range(soursePull[i].transform.position.y - maxRandomValue, soursePull[i].transform.position.y + maxRandomValue), soursePull[i].transform.position.z);
            // The source's local rotation is applied as the new object's world rotation.
            sourObj.transform.rotation = soursePull[i].transform.localRotation;
            // The source is destroyed at once, so the array holds destroyed entries afterwards and
            // must be refilled before another run.
            DestroyImmediate(soursePull[i]);
        }
    }
}
