/*
 * Per-scene asset holding camera, character and waypoint settings, with helpers for projection
 * scaling and for checking scene variants.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "SceneSettings", menuName = "Scriptable Objects/Scene Settings")]
public class SceneSettings : ScriptableObject
{
    public Vector3 cameraPlaneNormal;

    public bool oldSystem;

    public Vector3 characterPlaneNormal;
    public Vector3 characterLookVector;

    public bool drawGizmos;

    public Vector2[] cameraPolygon;
    public Vector2[] cameraPolygonOffsets;
    public AssetBundleMaterial SpriteFlashMat;
    public AssetBundleGameObject confettiPrefab;

    public float maxOrthographicSizeSD;
    public float maxOrthographicSizeHD;

    public bool useNewWPSystem;
    [SerializeField]
    public SceneVariant[] _sceneVariants;

    /// <summary>
    /// Returns the ratio of a segment's length to its length projected on the camera plane. For
    /// example, normal (0,1,0) with a=(0,0,0) and b=(3,4,0) gives 5/3. Under oldSystem it is always
    /// 1.
    /// </summary>
    public float GetProjectionCoef(Vector3 a, Vector3 b)
    {
        if (oldSystem)
            return 1;

        Vector3 ab = b - a;
        Vector3 abOnPlane = Vector3.ProjectOnPlane(ab, cameraPlaneNormal);
        return ab.magnitude / abOnPlane.magnitude;
    }

    /// <summary>
    /// True only when a variant with this exact name exists and reports itself active.
    /// </summary>
    public bool IsSceneVariantActive(string name)
    {
        SceneVariant sv = _sceneVariants.FirstOrDefault(x => name.Equals(x.name));

        return sv != null && sv.IsActive();
    }
}
