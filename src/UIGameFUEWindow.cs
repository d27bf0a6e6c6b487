using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 612

[Obsolete]
public class UIGameFUEWindow : UIBaseWindow
{
    public Transform fueObjectsRoot;

    public RectTransform textPanel;
    public TMP_Text textElement;

    public RectTransform aliceImage;
    public RectTransform aliceParentRect;

    public TMP_Text sideTextElement;
    public TMP_Text centerTextElement;

    [SerializeField]
    private Canvas _canvas;

    /// <summary>
    /// Keyed by stage name. LoadFUE clears it before each lookup, so it holds at most one object.
    /// </summary>
    private Dictionary<string, UIFUEObject> _fueObjects = new Dictionary<string, UIFUEObject>();
    private UIFUEObject _currentFUEObj;

    public FUEParams FUEParams { get; private set; }

    public void LoadFUE(string stageName, FUEParams parameters = null)
    {
        ClearFUEObjects();
        this.FUEParams = parameters;

        // The object is kept as the target for popup clicks and for the close notification.
        _currentFUEObj = GetFUEGO(stageName);
    }

    public void UnloadFUE(string stageName)
    {
        // stageName is ignored: every cached object is destroyed before the window closes.
        ClearFUEObjects();
        CloseWindow();
    }

    public void RefreshAlicePosition(AliceFUESide side)
    {
        switch (side)
        {
            case AliceFUESide.None:
                aliceParentRect.gameObject.SetActive(false);
                sideTextElement.gameObject.SetActive(false);
                centerTextElement.gameObject.SetActive(true);
                // textElement points to whichever text is visible, so later ShowTextBox calls
                // write there.
                textElement = centerTextElement;
                break;
            case AliceFUESide.Right:
                aliceParentRect.gameObject.SetActive(true);
                aliceParentRect.SetAsLastSibling();
                // A -1 x-scale mirrors the portrait, and making it the last sibling places it
                // after the text. Left instead puts it first at normal scale.
                aliceImage.localScale = new Vector3(-1, 1, 1);
                centerTextElement.gameObject.SetActive(false);
                sideTextElement.gameObject.SetActive(true);
                textElement = sideTextElement;
                break;

            case AliceFUESide.Left:
                aliceParentRect.gameObject.SetActive(true);
                aliceParentRect.SetAsFirstSibling();
                aliceImage.localScale = Vector3.one;
                centerTextElement.gameObject.SetActive(false);
                sideTextElement.gameObject.SetActive(true);
                textElement = sideTextElement;
                break;
        }
    }

    public void ShowTextBox(string localizationTextKey, RectTransform targetRect)
    {
        textPanel.gameObject.SetActive(true);

        textPanel.transform.position = targetRect.position;
        textElement.text = Language.Get(localizationTextKey, "FUE");
    }

    public void HideTextBox()
    {
        textPanel.gameObject.SetActive(false);
    }

    public void OnPopupClick()
    {
        if (_currentFUEObj != null)
        {
            _currentFUEObj.OnPopupClick();
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        BringToTheForeground();
        UIMainController.Instance.BlockEscapeButton = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (_currentFUEObj != null)
        {
            // The stage object is notified before the reference is cleared, so OnPopupClick does
            // nothing after closing.
            _currentFUEObj.OnWindowClose();
            _currentFUEObj = null;
        }
        UIMainController.Instance.BlockEscapeButton = false;
    }

    /// <summary>
    /// Left empty, so the escape button never closes this window.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();

        if (CurrentState == UIBaseWindow.WindowState.Closed)
        {
            // The sorting override is switched off only when the window reaches the Closed state.
            EnableCanvas(false);
        }
    }

    public void EnableCanvas(bool value)
    {
        _canvas.overrideSorting = value;
        if (value)
        {
            _canvas.sortingLayerName = "Particles";
            _canvas.sortingOrder = 3;
        }
    }

    private UIFUEObject GetFUEGO(string fueObjectName)
    {
        if (!_fueObjects.ContainsKey(fueObjectName))
        {
            CreateFUEGO(fueObjectName);
        }

        return _fueObjects[fueObjectName];
    }

    private void CreateFUEGO(string fueObjectName)
    {
        GameObject fuePrefab = Resources.Load<GameObject>("FUEPrefabs/" + fueObjectName);
        UIFUEObject fueObj = Instantiate(fuePrefab).GetComponent<UIFUEObject>();
        fueObj.transform.SetParent(fueObjectsRoot, false);
        _fueObjects.Add(fueObjectName, fueObj);

        // Switching the root off and on again runs disable and enable once more on its hierarchy,
        // including the new child.
        SetRootDirty();
    }

    private void ClearFUEObjects()
    {
        foreach (UIFUEObject fueObj in _fueObjects.Values)
        {
            // Unity defers Destroy to the end of the frame, so the old objects remain briefly
            // after the dictionary is cleared.
            Destroy(fueObj.gameObject);
        }

        _fueObjects.Clear();
    }

    private void SetRootDirty()
    {
        fueObjectsRoot.gameObject.SetActive(false);
        fueObjectsRoot.gameObject.SetActive(true);
    }
}
