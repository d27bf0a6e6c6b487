/*
 * A scripted action that silently unlocks the shop lot named by _lotId when started and again when
 * force-finished.
 */
using Assets.Scripts.Actions;
using UnityEngine;

public class UnlockLotAction : ScActionBase
{
	[SerializeField]
	private string _lotId;
	
	public override void Start()
	{
		base.Start();
		UnlockLot();
		Finish();
	}
	
	public override void Finish()
	{
		base.Finish();
	}
	
	public override void ForceFinish()
	{
		UnlockLot();
		base.ForceFinish();
	}
	
	private void UnlockLot()
	{
		MonoSingleton<GameController>.Instance.MyShop.UnlockLotSilent(_lotId);
	}
}
