/*
 * Plays the inherited UI sound on each pointer click, unless IsDisabled is set.
 */
using UnityEngine.EventSystems;

public class AudioTrigger : AudioEmitter, IPointerClickHandler, IEventSystemHandler
{
	public bool IsDisabled;

	public AudioTrigger()
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (this.IsDisabled)
		{
			return;
		}
		base.PlayUISound();
	}
}
