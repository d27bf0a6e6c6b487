/*
 * Darkens or restores a location's sprites, meshes and ground sprites depending on whether quest
 * progress has reached this location. Init runs each time GameController raises
 * OnLocationAssetsLoad; OnEnable subscribes and OnDisable unsubscribes. Init builds the
 * per-renderer color map, chooses the darkened or restored state from the current chapter's
 * LocationIndex, and may lift the shadow for the plantation. It then registers the component with
 * Locations. Sprite colors captured by CacheSpriteRenders are multiplied by the shadow, so tinted
 * sprites keep their hue. The InTime variants run a coroutine that lerps the same renderers over
 * timeOfChange seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using UnityEngine;

public class LocationShadows : MonoBehaviour
{
    /// <summary>
    /// Compared with the current chapter's LocationIndex in Init: a value at or below it counts as
    /// an already opened location and is restored.
    /// </summary>
    public int locationIndex;
    public string locationName;
    /// <summary>
    /// When true, Init also restores colors if a plantation is active or the named quest is
    /// complete, even for a location the chapter has not reached.
    /// </summary>
    public bool checkPlantation = false;

    [Header("Building Settings (для плашки)")]
    public string buildingName;
    public string progressSkin;

    /// <summary>
    /// Activated in Start. RestoreToWhite makes them transparent and deactivates them, and the fade
    /// coroutine lerps their color from startBgColor to clear.
    /// </summary>
    public SpriteRenderer[] groundSprites;

    [System.Serializable]
    private struct SpriteColor
    {
        public SpriteRenderer spriteRenderer;
        public Color color;
    }

    /// <summary>
    /// Filled by CacheSpriteRenders from the context menu; it holds only renderers whose color was
    /// not white at capture time.
    /// </summary>
    [SerializeField]
    private List<SpriteColor> _spriteColors;
    /// <summary>
    /// Keyed by SpriteRenderer instance ID and built on the first Init. Every recolor method reads
    /// it without a null check, so Init must have run before any of them is called.
    /// </summary>
    private Dictionary<int, Color> _dictSpriteColors;

    /// <summary>
    /// Multiplied component-wise with a cached base color: (1, 0.5, 0.5, 1) times this value
    /// becomes (0.4, 0.2, 0.2, 1), so alpha stays unchanged.
    /// </summary>
    public Color shadowColor = new Color(0.4f, 0.4f, 0.4f, 1f);
    public float timeOfChange = 3f;

    private string _plantationCondition = "L0D1Q0Gardening";
    /// <summary>
    /// Starting ground-sprite color for the fade coroutine, which always lerps it toward fully
    /// clear.
    /// </summary>
    private Color startBgColor = new Color(0f, 0f, 0f, 0.51f);


    void Start()
    {
        for (int i = 0; i < groundSprites.Length; i++)
            groundSprites[i].gameObject.SetActive(true);
    }

    void OnEnable()
    {
        MonoSingleton<GameController>.Instance.OnLocationAssetsLoad += Init;
    }

    void OnDisable()
    {
        if (MonoSingleton<GameController>.HasInstance)
            MonoSingleton<GameController>.Instance.OnLocationAssetsLoad -= Init;
    }

    void Init()
    {
        // The map is built only once, so later asset-load events reuse it. ToDictionary throws if
        // two list entries share the same renderer.
        if (_dictSpriteColors == null)
        {
            //From inspector values
            _dictSpriteColors = _spriteColors.ToDictionary(x => x.spriteRenderer.GetInstanceID(), x => x.color);
        }

        int curHubChapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().LocationIndex;


        //Если раньше уже открывали эту локацию, то спрайты просто будут будут раскрашены
        if (locationIndex <= curHubChapter)
        {
            RestoreToWhite();

            // Building progress is applied only when both the building name and the skin are set.
            if (!string.IsNullOrEmpty(buildingName) && !string.IsNullOrEmpty(progressSkin))
                MonoSingleton<GameController>.Instance.Locations.ProgressBuilding(buildingName, progressSkin);
        }
        //Наоборот - затемняем
        else
        {
            ChangeSpritesColor();
        }

        //Специальная проверка для плантации
        if (checkPlantation)
            if (MonoSingleton<GameController>.Instance.Plantation.CheckIfOnePlantationActive()
                || MonoSingleton<QuestSystem>.Instance.GetQuestByName(_plantationCondition).Status == Quest.State.Complete)
            {
                // This check runs after the chapter branch, so it can override a darkened result
                // for a location that has not been reached yet.
                RestoreToWhite();
                if (!string.IsNullOrEmpty(buildingName) && !string.IsNullOrEmpty(progressSkin))
                    MonoSingleton<GameController>.Instance.Locations.ProgressBuilding(buildingName, progressSkin);
            }

        // Registration happens on every Init, whichever color branch was taken.
        MonoSingleton<GameController>.Instance.Locations.AddLocationShadow(this);
    }

    [ContextMenu("CacheSpriteRenders")]
    public void CacheSpriteRenders()
    {
        _spriteColors = new List<SpriteColor>();

        // Passing true includes inactive children, so hidden sprites are captured too. White
        // sprites are skipped because the recolor methods already fall back to white-based colors
        // for unmapped renderers.
        var renderers = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var item in renderers)
        {
            if (item.color != Color.white)
            {
                var spriteColor = new SpriteColor();
                spriteColor.spriteRenderer = item;
                spriteColor.color = item.color;
                _spriteColors.Add(spriteColor);
            }
        }
    }

    [ContextMenu("ChangeSpritesColor")]
    public void ChangeSpritesColor()
    {
        // Only active children are gathered here, unlike CacheSpriteRenders, so inactive sprites
        // keep their current color.
        var sprites = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < sprites.Length; i++)
        {
            var spriteRenderer = sprites[i];
            if (_dictSpriteColors.ContainsKey(spriteRenderer.GetInstanceID()))
            {
                sprites[i].color = _dictSpriteColors[spriteRenderer.GetInstanceID()] * shadowColor;
            }
            else
            {
                sprites[i].color = shadowColor;
            }
        }

        foreach (var meshRenderer in GetComponentsInChildren<MeshRenderer>())
        {
            // Reading .material gives each renderer its own material instance, so the tint affects
            // only this object's meshes.
            meshRenderer.material.color = shadowColor;
        }

        foreach (var skinnedMeshRenderer in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            skinnedMeshRenderer.material.color = shadowColor;
        }
    }

    [ContextMenu("RestoreToWhite")]
    public void RestoreToWhite()
    {
        // Stops a running fade first; otherwise the fade could overwrite the restored colors on a
        // later frame.
        StopAllCoroutines();

        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < sprites.Length; i++)
        {
            var spriteRenderer = sprites[i];
            if (_dictSpriteColors.ContainsKey(spriteRenderer.GetInstanceID()))
            {
                sprites[i].color = _dictSpriteColors[spriteRenderer.GetInstanceID()];
            }
            else
            {
                sprites[i].color = Color.white;
            }
        }

        int curHubChapter = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.GetCurrentChapter().LocationIndex;

        // Mesh materials are whitened only when locationIndex is at or above the current chapter;
        // for earlier locations their material color is left unchanged.
        if (locationIndex >= curHubChapter)
        {
            foreach (var meshRenderer in GetComponentsInChildren<MeshRenderer>())
            {
                meshRenderer.material.color = Color.white;
            }

            foreach (var skinnedMeshRenderer in GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                skinnedMeshRenderer.material.color = Color.white;
            }
        }

        // Ground sprites are hidden whether or not the mesh branch ran.
        for (int i = 0; i < groundSprites.Length; i++)
        {
            if (groundSprites[i] != null)
            {
                groundSprites[i].color = Color.clear;
                groundSprites[i].gameObject.SetActive(false);
            }
            else if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogWarning("groundSprites has null reference in " + name);
            }
        }
    }

    [ContextMenu("ChangeSpritesColorInTime")]
    public void ChangeSpritesColorInTime()
    {
        // Resets to full color first, which also hides the ground sprites, and then fades from
        // white to shadowColor.
        RestoreToWhite();
        StartCoroutine(ChangeSpritesColorInTime(Color.white, shadowColor, timeOfChange));
    }

    [ContextMenu("RestoreToWhiteInTime")]
    public void RestoreToWhiteInTime()
    {
        StopAllCoroutines();
        StartCoroutine(ChangeSpritesColorInTime(shadowColor, Color.white, timeOfChange));
    }

    /// <summary>
    /// Renderers are collected once at the start, so children added during the fade are not tinted.
    /// The lerp factor is currTime / time: with time 3 and frames of 0.5 s, the factors are 0,
    /// 0.17, 0.33 and so on. The do-while paints the start color at least once.
    /// </summary>
    IEnumerator ChangeSpritesColorInTime(Color startColor, Color endColor, float time)
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] skinedMeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();

        float currTime = 0;
        do
        {
            Color lerpedColor = Color.Lerp(startColor, endColor, currTime / time);
            // The ground sprites fade from startBgColor to clear in both directions, so the
            // reverse fade also clears them.
            Color lerpedColorBg = Color.Lerp(startBgColor, Color.clear, currTime / time);

            for (int i = 0; i < sprites.Length; i++)
            {
                if (_dictSpriteColors.ContainsKey(sprites[i].GetInstanceID()))
                {
                    sprites[i].color = _dictSpriteColors[sprites[i].GetInstanceID()] * lerpedColor;
                }
                else
                {
                    sprites[i].color = lerpedColor;
                }
            }

            for (int i = 0; i < meshRenderer.Length; i++)
            {
                meshRenderer[i].material.color = lerpedColor;
            }

            for (int i = 0; i < skinedMeshRenderer.Length; i++)
            {
                skinedMeshRenderer[i].material.color = lerpedColor;
            }

            for (int i = 0; i < groundSprites.Length; i++)
            {
                if (groundSprites[i] != null)
                {
                    groundSprites[i].color = lerpedColorBg;
                }
                else if (ResourceManager.GetGeneralSettings().DebugMode)
                {
                    Debug.LogWarning("groundSprites has null reference in " + name);
                }
            }

            // Time advances after painting, and the loop ends once it passes time, so the last
            // painted factor is the last currTime that was still at or below time.
            currTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        } while (currTime <= time);
    }
}
