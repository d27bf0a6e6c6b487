/*
 * Substrate that, when no animation is running, collects the chip on its slot if that chip is an
 * ICollectableItem.
 */
namespace Match3Engine
{
	public class Collector : Substrate
	{
		public void TryCollectTarget()
		{
			if (SessionAssistant.Instance.animate > 0)
			{
				return;
			}

			Chip chip = slot.GetChip();
			if (chip != null && chip is ICollectableItem)
			{
				ICollectableItem collectable = (ICollectableItem)chip;
				collectable.Collect();
			}
		}
	}
}
