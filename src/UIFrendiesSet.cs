/*
 * One reward tier in the friends reward bar: it holds its friend threshold and reward amount,
 * shows both in two labels, and switches between the locked and unlocked images.
 */
using System;
using TMPro;
using UnityEngine;

[Obsolete]
public class UIFrendiesSet : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI friendsCountT;
    [SerializeField] private TextMeshProUGUI frendiesCountT;

    [SerializeField] private GameObject unlockedImage;
    [SerializeField] private GameObject lockedImage;

    [SerializeField] private GameObject frendiesImage;

    private int _friendsCount;

    private int _frendiesCount;

    public void Unlock(bool status) {
        lockedImage.SetActive(!status);
        unlockedImage.SetActive(status);
    }

    /// <summary>
    /// The labels are written only here; setting the properties later stores the values without
    /// updating the text.
    /// </summary>
    private void Awake() {
        friendsCountT.text = _friendsCount.ToString();
        frendiesCountT.text = _frendiesCount.ToString();
    }

    public int FrendiesReward {
        get { return _frendiesCount; }
        set { _frendiesCount = value; }
    }

    public int FriendsCount {
        get { return _friendsCount; }
        set { _friendsCount = value; }
    }

    /// <summary>
    /// Rect the reward animation starts from.
    /// </summary>
    public RectTransform FrendiesRect() {
        return frendiesImage.GetComponent<RectTransform>();
    }
}
