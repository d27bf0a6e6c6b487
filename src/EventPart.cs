/*
 * Abstract building block of a special event. Init binds the part to its owning SpecialEventItem
 * and then calls OnInit, which every subclass must implement. The lifecycle, game-event and save
 * hooks do nothing by default, and IsStarted returns true by default.
 */
using Assets.Scripts.Cutscene;
using System;

[Serializable]
public abstract class EventPart : Node
{
    public SpecialEventItem EventItem { get; set; }

    public void Init(SpecialEventItem item)
    {
        EventItem = item;
        OnInit();
    }

    public abstract void OnInit();

    public virtual void StartEvent()
    {
    }

    public virtual void UpdateEvent()
    {
    }

    public virtual void EndEvent()
    {
    }

    public virtual void ResetEvent()
    {
    }

    public virtual void OnGameEvent(GameEventArgs args)
    {
    }

    public virtual void UpdateData(SpecialEventSaveItem specialEventSaveItem)
    {
    }

    public virtual void ApplyData(SpecialEventSaveItem specialEventSaveItem)
    {
    }

    public virtual bool IsStarted()
    {
        return true;
    }

    protected virtual void OnDisable()
    {
    }
}
