/*
 * Base HUD booster button that wraps a UIBoosterButton. It switches the button between locked and
 * unlocked visuals, and exposes the button's interactable flag, its rectangle and the move tween
 * found on its parents.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoosterButton : MonoBehaviour
{
    public UIBoosterButton uiButton;
    public GameObject root;
    
    public GameObject locked;
    public GameObject unlocked;

    protected bool _locked;
    
    public UITweenMoveAnimation Tween { get; private set; }

    private void Awake()
    {
        if(uiButton == null)
            uiButton = GetComponent<UIBoosterButton>();
        // GetComponentInParent also checks uiButton's own object. Tween stays null if neither that
        // object nor any parent has a UITweenMoveAnimation.
        Tween = uiButton.GetComponentInParent<UITweenMoveAnimation>();
    }

    public bool Interactable
    {
        get { return uiButton.buttonRef.interactable; }
        set { uiButton.buttonRef.interactable = value; }
    }

    public RectTransform Rect
    {
        get { return uiButton.GetComponent<RectTransform>();}
    }

    public void EnableObject(bool status, BoosterType boosterType)
    {
        _locked = !status;
        // A locked button is tinted white at 0.5 alpha, which draws it half transparent. An
        // unlocked button uses plain white.
        uiButton.buttonRef.GetComponent<UnityEngine.UI.Image>().color = !status ? new Color(1,1,1,0.5f) : Color.white;

        locked.SetActive(!status);
        unlocked.SetActive(status);
        
        // The highlight flag is false here, so any pulsing highlight stops. The counter and plus
        // icons that SetState chooses from the count are then overridden by status in the next two
        // lines.
        uiButton.SetState(MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType), false);
        
        uiButton.counterIcon.SetActive(status);
        uiButton.plusIcon.SetActive(!status);

    }
}
