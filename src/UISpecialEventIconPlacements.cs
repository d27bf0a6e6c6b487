/*
 * Places special event icons into anchor roots, keeping one icon instance per event id.
 * UpdateIcons walks every IconPart of the special events controller. An icon is created the first
 * time its part is visible and is re-initialized on later updates; hidden parts only refresh an
 * icon that already exists.
 */
using System.Collections.Generic;
using Assets.Scripts.CandyStore;
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;

public class UISpecialEventIconPlacements : MonoBehaviour {
  [SerializeField] private List<UISpecialEventIconRoot> placements = new List<UISpecialEventIconRoot>();
  private Dictionary<string, UISpecialEventIcon> _icons = new Dictionary<string, UISpecialEventIcon>();

  /// <summary>
  /// Returns null for an id that has no created icon.
  /// </summary>
  public UISpecialEventIcon GetIcon(string id) {
    if (!_icons.ContainsKey(id)) {
      return null;
    }

    return _icons[id];
  }
  public void UpdateIcons() {
    if (!GameController.HasInstance) {
      return;
    }

    SpecialEventsController specialEvents = GameController.Instance.SpecialEvents;
    if (specialEvents == null) {
      return;
    }

    var iconParts = specialEvents.GetParts<IconPart>();
    foreach (IconPart iconPart in iconParts) {
      UpdateIcon(iconPart);
    }
  }

  public void UpdateIcon(IconPart iconPart) {
    if (iconPart.IsIconVisible()) {
      UISpecialEventIcon prefab = iconPart.GetIconPrefab();
      if (prefab == null) {
        Debug.LogErrorFormat("icon prefab is null {0}", iconPart.name);
        return;
      }
      // The first placement with a matching anchor is used; if none matches, no icon is made.
      UISpecialEventIconRoot iconRoot = placements.Find(x => x.anchor == iconPart.GetAnchor());
      if (iconRoot != null) {
        SpecialEventItem eventItem = iconPart.EventItem;
        if (!_icons.ContainsKey(eventItem.id)) {
          UISpecialEventIcon iconObject = Instantiate(prefab.gameObject, iconRoot.root).GetComponent<UISpecialEventIcon>();
          AssetReferenceUtils.LoadAssets(iconObject.gameObject);
          _icons.Add(eventItem.id, iconObject);
        }
        _icons[eventItem.id].Init(iconPart);
      }
    } else {
      // Icons are not destroyed here; re-initializing lets the icon deactivate itself through its
      // visibility check.
      SpecialEventItem eventItem = iconPart.EventItem;
      if (_icons.ContainsKey(eventItem.id)) {
        _icons[eventItem.id].Init(iconPart);
      }
    }
  }
}
