/*
 * A special event made of EventPart components, optionally gated by ConditionNode checks. Every
 * lifecycle call, game event, save and load runs the base logic first and then forwards to each
 * part in list order. Part lookups filter the parts list by type. Availability adds the conditions
 * on top of the base time and server checks. The popup methods open the dialog named by popupName.
 */
using Assets.Scripts.Cutscene;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/SpecialEventItem")]
public class SpecialEventItem : EventItem
{
    [HideInInspector]
    public List<EventPart> parts = new List<EventPart>();
    [HideInInspector]
    public List<ConditionNode> conditions = new List<ConditionNode>();
    public bool uiFromBundle;

    private List<ConditionNode> m_Conditions;

    /// <summary>
    /// The serialized list is copied lazily into a runtime list of the same node objects. Init
    /// clears the copy, so it is rebuilt after a reset.
    /// </summary>
    public List<ConditionNode> Conditions
    {
        get
        {
            if (m_Conditions == null)
            {
                m_Conditions = new List<ConditionNode>();
                for (int i = 0; i < conditions.Count; i++)
                {
                    m_Conditions.Add(conditions[i]);
                }
            }

            return m_Conditions;
        }
    }

    public override void Init()
    {
        // This guard makes parts initialize only once until ResetEvent clears Inited.
        if (Inited) return;

        base.Init();

        m_Conditions = null;

        for (int i = 0; i < parts.Count; i++)
        {
            // Each part receives the owning event item.
            parts[i].Init(this);
        }
    }

    public override bool HasPart<T>()
    {
        return parts.Find(x => x is T) != null;
    }

    public override T GetPart<T>()
    {
        return parts.Find(x => x is T) as T;
    }

    public override T GetPart<T>(System.Predicate<T> predicate)
    {
        // A null predicate matches nothing here.
        return parts.Find(x => x is T && predicate != null && predicate(x as T)) as T;
    }

    public override List<T> GetParts<T>()
    {
        return parts.FindAll(x => x is T).Select(x => x as T).ToList();
    }

    public override List<T> GetParts<T>(System.Predicate<T> predicate)
    {
        // Unlike the single-part overload, a null predicate here matches every part of type T.
        return parts.FindAll(x => x is T && (predicate == null || (predicate != null && predicate(x as T)))).Select(x => x as T).ToList();
    }

    public override bool IsStarted()
    {
        bool result = base.IsStarted();
        if (!result) return result;

        // All returns true on an empty parts list, so with no parts the base result decides.
        return parts.All(x => x.IsStarted());
    }

    public override void StartEvent()
    {
        // Nothing happens when IsStarted already reports true, so parts are not started twice
        // through this path.
        if (IsStarted()) return;

        base.StartEvent();

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].StartEvent();
        }
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].UpdateEvent();
        }
    }

    public override void EndEvent()
    {
        base.EndEvent();

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].EndEvent();
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].ResetEvent();
        }
    }

    public override void OnGameEvent(GameEventArgs args)
    {
        base.OnGameEvent(args);

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].OnGameEvent(args);
        }
    }

    public override bool IsAvailable()
    {
        bool result = base.IsAvailable();

        // With no conditions, only the base checks decide.
        if (!result || Conditions.Count == 0) return result;

        // Every condition is refreshed before any is tested, so all states are current even if the
        // first one fails.
        Conditions.ForEach(x => x.Update());

        return Conditions.All(x => x.GetState());
    }

    public override void UpdateData(SpecialEventSaveItem eventItem)
    {
        base.UpdateData(eventItem);

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].UpdateData(eventItem);
        }
    }

    public override void ApplyData(SpecialEventSaveItem eventItem)
    {
        base.ApplyData(eventItem);

        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].ApplyData(eventItem);
        }
    }

    public override void ShowNotificationItem()
    {
    }

    public string GetDialogName()
    {
        return popupName;
    }

    public virtual BaseDialog GetSpecialEventPopup()
    {
        // The dialog is opened first and then looked up by name, so the caller gets the open
        // instance.
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>(popupName, null, this);
        BaseDialog popup = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(popupName);
        return popup;
    }

    public override void ShowPopup()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>(popupName, null, this);
    }

    public void ShowInQueue()
    {
        // Unlike ShowPopup, the queued popup receives no event item.
        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>(popupName, null);
    }
}
