using UnityEngine;

namespace Assets.Scripts.CandyStore
{
    /// <summary>
    /// The event's icon on the game screen: which prefab, where (anchor), its text, and the
    /// event popup a click opens. The icon counts as new until it is clicked.
    /// </summary>
    public class IconPart : EventPart
    {
        [SerializeField] private UISpecialEventIcon _iconPrefab;
        [SerializeField] private string _anchor;
        [SerializeField] private string _textKey;

        private bool _clicked;

        public override void OnInit()
        {
        }

        public UISpecialEventIcon GetIconPrefab()
        {
            return _iconPrefab;
        }

        public string GetAnchor()
        {
            return _anchor;
        }

        public bool IsIconVisible()
        {
            return EventItem.IsAvailable() && EventItem.IsStarted();
        }

        public string GetIconLocalizedText()
        {
            return Language.Get(_textKey, "Common");
        }

        public bool IsIconNew()
        {
            return !_clicked;
        }

        public void OnIconClick()
        {
            _clicked = true;
            EventItem.ShowPopup();
        }
    }
}
