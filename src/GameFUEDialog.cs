/*
 * Dialog that shows one first-time-experience stage at a time. Open passes a stage name, and
 * optionally FUEParams, to LoadFUE. LoadFUE destroys earlier stage objects, loads the stage prefab
 * from Resources under "FUEPrefabs/", parents it under fueObjectsRoot and hands the dialog to the
 * object's OnOpen. The stage object then drives RefreshAlicePosition and the text-box methods, and
 * it receives clicks through OnPopupClick. The global escape button stays blocked while the dialog
 * is open.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameFUEDialog : BaseDialog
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
    /// Cache keyed by stage name. LoadFUE clears it before each lookup, so it holds at most one
    /// object.
    /// </summary>
    private Dictionary<string, UIFUEObject> _fueObjects = new Dictionary<string, UIFUEObject>();
    private UIFUEObject _currentFUEObj;

    public FUEParams FUEParams { get; private set; }

    protected override void OnOpen(params object[] param)
    {
        UIMainController.Instance.BlockEscapeButton = true;

        // param[0] is read as the stage name in every branch. FUEParams is used only when a
        // second, non-null argument is given; for example, Open(cb, "Intro", null) loads with null
        // params.
        if (param.Length <= 1)
        {
            string param1 = (string)param[0];
            LoadFUE(param1);
        }
        else if(param[0] != null && param[1] != null)
        {
            string param1 = (string)param[0];
            FUEParams param2 = (FUEParams)param[1];
            
            LoadFUE(param1, param2);
        }
        else
        {
            string param1 = (string)param[0];
            LoadFUE(param1);
        }

        EnableCanvas(true);
    }

    public void LoadFUE(string stageName, FUEParams parameters = null)
    {
        ClearFUEObjects();
        // The parameters are stored before the stage object's OnOpen runs, so it can read them
        // through FUEParams.
        this.FUEParams = parameters;

        _currentFUEObj = GetFUEGO(stageName);
        _currentFUEObj.OnOpen(this);
    }

    public override void Close()
    {
        UIMainController.Instance.BlockEscapeButton = false;
        base.Close();
    }

    public void UnloadFUE(string stageName)
    {
        // stageName is not used here: every cached object is destroyed, and then the dialog
        // closes.
        ClearFUEObjects();
        Close();
    }

    public void RefreshAlicePosition(AliceFUESide side)
    {
        switch (side)
        {
            case AliceFUESide.None:
                aliceParentRect.gameObject.SetActive(false);
                sideTextElement.gameObject.SetActive(false);
                centerTextElement.gameObject.SetActive(true);
                // textElement is reassigned for each layout, so ShowTextBox writes into the center
                // text when there is no portrait and into the side text otherwise.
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

        // The panel takes the target's world position, and its text is looked up in the "FUE"
        // language category.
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
            // Unity defers Destroy to the end of the frame, so the old objects still exist briefly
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
