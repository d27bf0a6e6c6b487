/*
 * Shows the listed GameObjects when the named scene variant is active in the scene settings and
 * hides them otherwise, each time UpdateSceneVariant is called.
 */
using UnityEngine;

public class SceneVariantComponent : MonoBehaviour
{
    [SerializeField]
    private string _sceneVariantName;

    [SerializeField]
    private GameObject[] _gameObjects;

    public void UpdateSceneVariant()
    {
        bool isVariantActive = ResourceManager.GetSceneSettings().IsSceneVariantActive(_sceneVariantName);

        for (int i = 0; i < _gameObjects.Length; i++)
            _gameObjects[i].SetActive(isVariantActive);
    }
}
