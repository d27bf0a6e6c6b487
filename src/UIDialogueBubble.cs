/*
 * Speech bubble that follows a character on screen. Show sets the target character, the text and
 * the layout width. It drops any call whose priority is below the current one, until Hide resets
 * the priority to zero. On each Update, the bubble checks where its control rects sit relative to
 * the character's screen point and shows the matching tail. It turns the character's spot markers
 * on only while the bubble is near its map-attached screen point.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIDialogueBubble : UIMapAttachedElement
{
    /// <summary>
    /// The text of the dialogue.
    /// </summary>
    public TMP_Text dialogueTextElement;

    public UIDialogueBubbleCharacterPoints bubbleSpots;

    /// <summary>
    /// The rect transform of the dialogue tail.
    /// </summary>
    [SerializeField]
    private RectTransform _bubbleTale;

    /// <summary>
    /// Rect tail borders.
    /// </summary>
    [SerializeField]
    private RectTransform[] _controlRects;

    /// <summary>
    /// The collection of the dialogue tails.
    /// </summary>
    [SerializeField]
    private RectTransform[] _bubbleTales;

    private Transform _characterTransform;

    private Vector3 _characterOffset;

    /// <summary>
    /// Control point vectors.
    /// </summary>
    private Vector3[] _controlDeltas;

    /// <summary>
    /// A call with equal priority replaces the current text; a call with lower priority is ignored.
    /// </summary>
    private int _currentPriority;
    public float distToSpots = 1f;

    [SerializeField]
    private int preferredWidth = 300;

    [SerializeField]
    private int dialogueTextLength = 20;

    public void Show(CharacterSystem.BaseCharacter baseCharacterController, string text, int priority)
    {
        if (priority < _currentPriority)
        {
            return;
        }

        _currentPriority = priority;

        // true is passed only for characters whose dialogue type is AlwaysOnScreen.
        EnableBordedsRect(baseCharacterController.DialogueType == CharacterSystem.CharacterDialogueType.AlwaysOnScreen);

        _characterTransform = baseCharacterController.transform; 
        _characterOffset    = baseCharacterController.dialogueOffset;

        SetTarget(baseCharacterController.transform, baseCharacterController.dialogueOffset);

        LayoutElement layoutElement = dialogueTextElement.GetComponent<LayoutElement>();
        dialogueTextElement.text = text;
        // Texts longer than 22 characters get the fixed preferredWidth, so they wrap. Shorter
        // texts use -1, which LayoutElement treats as unset, so the bubble fits the text.
        if (text.Length > 22)
        {
            layoutElement.preferredWidth = preferredWidth;
        }
        else
        {
            layoutElement.preferredWidth = -1;
        }

        gameObject.SetActive(true);

        if (bubbleSpots)
        {
            bubbleSpots.Show(baseCharacterController, text);
        }
    }


    [ContextMenu("Run")]
    public void TestBubble()
    {
        // Context-menu test that applies the width rule to the current text, using
        // dialogueTextLength as the threshold.
        if (dialogueTextElement.text.Length > dialogueTextLength)
        {
            dialogueTextElement.GetComponent<LayoutElement>().preferredWidth = preferredWidth;
        }
        else
        {
            dialogueTextElement.GetComponent<LayoutElement>().preferredWidth = -1;
        }
    }

    public void Hide()
    {
        _currentPriority = 0;

        if (bubbleSpots)
        {
            bubbleSpots.Hide();
        }

        gameObject.SetActive(false);
    }

    public override void Update()
    {
        base.Update();

        if (_cachedCameraController == null || _cachedCameraController.MainCamera == null)
        {
            return;
        }

        Vector3 screenPoint = _cachedCameraController.MainCamera.WorldToScreenPoint(GetMapPosition());
        
        if (_bubbleTales.Length > 0 && _characterTransform != null)
        {
            Vector3 characterScreenPoint = _cachedCameraController.MainCamera.WorldToScreenPoint(_characterTransform.position + _characterOffset);
            if (_controlDeltas == null)
            {
                // Allocated once, on the first update that reaches here, and sized to
                // _controlRects.
                _controlDeltas = new Vector3[_controlRects.Length];
            }

            for (int i = 0; i < _controlRects.Length; i++)
            {
                // Control rects are projected with the UI camera and the character with the main
                // camera, so both deltas are in screen pixels.
                _controlDeltas[i] = (UIMainController.Instance.GetUICamera().WorldToScreenPoint(_controlRects[i].position) - characterScreenPoint);
            }

            int tailIndex = 0;

            for (int i = 0; i < _controlDeltas.Length; i++)
            {
                // Each control rect that is not to the right of the character adds 2. The first
                // rect, when it is not above the character, adds 1. With two rects both on the
                // left and the first below, the index is 2+2+1 = 5.
                tailIndex += (_controlDeltas[i].x > 0)? 0: 2;
            }

            tailIndex += (_controlDeltas[0].y > 0) ? 0 : 1;
            SelectBubbleTales(tailIndex);
        }

        if (bubbleSpots)
        {
            RectTransform rTransform = this.transform as RectTransform;

            float distSqr = (rTransform.position - screenPoint).sqrMagnitude;
            // Squared lengths are compared, which avoids a square root. The spots show only within
            // distToSpots screen units.
            if (distSqr > distToSpots * distToSpots)
            {
                bubbleSpots.EnableSpots(false);
            }
            else
            {
                bubbleSpots.EnableSpots(true);
            }
        }
    }

    private void SelectBubbleTales(int index)
    {
        for (int i = 0; i < _bubbleTales.Length; i++)
        {
            // Only the tail at the chosen index is active; an index past the array's end hides
            // every tail.
            _bubbleTales[i].gameObject.SetActive(index == i);
        }
    }
}
