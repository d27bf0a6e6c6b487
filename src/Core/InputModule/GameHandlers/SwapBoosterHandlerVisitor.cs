/*
 * Runs the swap booster as one shared, lazily created input visitor. A press on a chip selects its
 * slot, highlights it, and places a mask image over it. The mask's shape and rotation come from a
 * five-bit mask of which neighbours can take part in a swap. A second press swaps the selected
 * chip toward that slot if GetSwapSideBySlot gives a side, and otherwise ends the booster. Drag
 * swaps also go through AnimationAssistant with forceSwap raised, and its success or failure
 * callback lowers the flag, deselects, releases the booster and returns input to the default
 * visitor.
 */
using UnityEngine;
using Match3Engine;

namespace Core.InputModule.GameHandlers
{
	public class SwapBoosterHandlerVisitor : IHandlerVisitor
	{
		/// <summary>
		/// Created on the first GetInstance call; the private constructor makes this the only way
		/// to obtain one.
		/// </summary>
		private static SwapBoosterHandlerVisitor _instance;
		/// <summary>
		/// Null means nothing is selected yet, which is how Select tells a first press from a
		/// second.
		/// </summary>
		private Slot _selectedSlot;
		private UIImageMaskController _moveMask;

		private SwapBoosterHandlerVisitor() { }

		public static SwapBoosterHandlerVisitor GetInstance()
		{
			if (_instance == null)
			{
				_instance = new SwapBoosterHandlerVisitor();
			}

			return _instance;
		}

		public void OnActivate()
		{
		}

		/// <summary>
		/// Also runs when Close switches to the default visitor, so selection and mask are cleared
		/// however the booster ends.
		/// </summary>
		public void OnDeactivate()
		{
			Deselect();
		}

		public void OnPressDown(Slot slot)
		{
		}

		/// <summary>
		/// Only chip presses drive selection; slot presses, clicks and releases do nothing, and
		/// presses are ignored while FUEController.fueInProgress is set.
		/// </summary>
		public void OnPressDown(Chip chip)
		{
			if (FUEController.fueInProgress) return;

			Select(chip.parentSlot);
		}

		public void OnPressUp(Slot slot)
		{
		}

		public void OnPressUp(Chip chip)
		{
		}

		public void OnClick(Slot slot)
		{
		}

		public void OnClick(Chip chip)
		{	
		}

		public void OnClick(Match3Engine.Core.Ability.Ability ability)
		{	
		}

		public void OnClick(Substrate substrate)
		{
		}

		/// <summary>
		/// Every drag overload goes through the same Swap and callbacks as a two-press selection.
		/// </summary>
		public void OnSwap(Chip chip, Side swapSide)
		{
			Swap(chip, swapSide);
		}

		public void OnSwap(Bomb bomb, Side swapSide)
		{
			Swap(bomb, swapSide);
		}

		public void OnSwap(Rainbow rainbow, Side swapSide)
		{
			Swap(rainbow, swapSide);
		}

		public void OnSwap(Juice juice, Side swapSide)
		{
			Swap(juice, swapSide);
		}

		public void OnSwap(CraigsChestItem chest, Side swapSide)
		{
			Swap(chest, swapSide);
		}

		/// <summary>
		/// forceSwap is raised before the swap starts and lowered only in OnSwap, after one of the
		/// two callbacks has run.
		/// </summary>
		private void Swap(Chip chip, Side swapSide)
		{
			AnimationAssistant.Instance.forceSwap = true;
			AnimationAssistant.Instance.SwapChipTo(chip, swapSide, OnSuccessSwap, OnFailSwap);
		}

		/// <summary>
		/// Analytics are logged only when UseBooster returns true. MovementIDChanged runs after
		/// Close, when the default visitor is already active.
		/// </summary>
		private void OnSuccessSwap()
		{
            if (GameController.Instance.UseBooster(BoosterType.Swap))
			{
				SessionAssistant.logic.AnalyticsCollector.OnUseBooster(BoosterType.Swap);
			}

			OnSwap();

			SessionAssistant.logic.MovementIDChanged();
		}

		/// <summary>
		/// While fueInProgress is set this returns early, so forceSwap stays raised, the selection
		/// stays and this visitor remains active.
		/// </summary>
		private void OnFailSwap()
		{
			if (FUEController.fueInProgress) return;

			OnSwap();
		}

		private void OnSwap()
		{
			AnimationAssistant.Instance.forceSwap = false;
			Close();
		}

		/// <summary>
		/// Clears selection and mask, releases the booster in GameController, refreshes the HUD
		/// booster buttons, then switches to the default visitor, which calls OnDeactivate on this
		/// one.
		/// </summary>
		private void Close()
		{
			Deselect();
			GameController.Instance.DeselectBooster(BoosterType.Swap);
			ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").RefreshBoosterButtons();
			ControlAssistant.Instance.SetVisitor(DefaultHandlerVisitor.GetInstance());
		}

		/// <summary>
		/// A press on the already selected slot does nothing. With a selection, the new slot
		/// matters only through the side it gives, and no side ends the booster without swapping.
		/// Without one, ShowSwapMap may end the booster at once if no shape fits.
		/// </summary>
		private void Select(Slot slot)
		{
			if (_selectedSlot != null && slot == _selectedSlot) return;

			if (_selectedSlot)
			{
				Side availableSide = Utils.GetSwapSideBySlot(_selectedSlot, slot);

				if (availableSide != Side.None)
				{
					Swap(_selectedSlot.GetChip(), availableSide);
				}
				else
				{
					Close();
				}
			}
			else
			{
				_selectedSlot = slot;
				_selectedSlot.ShowSelection();

				ShowSwapMap(_selectedSlot);
			}
		}

		private void Deselect()
		{
			if (_selectedSlot != null)
			{
				_selectedSlot.HideSelection();
				_selectedSlot = null;
			}

			HideSwapMap();
		}

		/// <summary>
		/// A mask of 0 means the center itself can't swap. A nonzero mask with no matching pattern,
		/// such as Center alone (16) when every neighbour is blocked, also ends the booster.
		/// </summary>
		private void ShowSwapMap(Slot centerSlot)
		{
			byte slotMask = GetSlotMask(centerSlot);

			MaskSettings settings;

			if (0 < slotMask && CheckPatternForMask(slotMask, out settings))
			{
				var downPoint = FieldCamera.Instance.camera.WorldToScreenPoint(centerSlot.transform.position);
				_moveMask = UIImageMaskController.Create(settings.name, downPoint, 0.5f, 1.0f, GetScale() * 1.2f, GetScale(), 0.4f);

				SetDirection(_moveMask, settings.pattern);
			}
			else
			{
				Close();
				ControlAssistant.Instance.SetVisitor(DefaultHandlerVisitor.GetInstance());
			}
		}

		private void HideSwapMap()
		{
			if (_moveMask != null)
			{
				Object.Destroy(_moveMask.gameObject);
			}
		}

		/// <summary>
		/// Projects the world origin and (slotOffset, slotOffset, slotOffset) to the screen and
		/// divides their pixel distance by 202.5, so 405 pixels gives a scale of 2.
		/// </summary>
		private float GetScale()
		{
			var vec1 = FieldCamera.WorldToScreenPoint(Vector3.one * FieldAssistant.Instance.slotOffset);
			var vec2 = FieldCamera.WorldToScreenPoint(Vector3.zero);

			var worldLen1 = Vector3.Distance(vec1, vec2);
			var worldToPointScale = worldLen1 / 202.5f;

			return worldToPointScale;
		}

		/// <summary>
		/// Sets one bit per side whose neighbour exists, can swap and has no wall between, then
		/// adds Center. For example, left and top open with a swappable center gives 1 | 4 | 16 =
		/// 21.
		/// </summary>
		private byte GetSlotMask(Slot centerSlot)
		{
			byte mask = SlotMask.Empty;

			mask |= (CheckSlotForSwap(centerSlot[Side.Left]) && !centerSlot.GetWall(Side.Left) ? SlotMask.Left : SlotMask.Empty);
			mask |= (CheckSlotForSwap(centerSlot[Side.Right]) && !centerSlot.GetWall(Side.Right) ? SlotMask.Right : SlotMask.Empty);
			mask |= (CheckSlotForSwap(centerSlot[Side.Top]) && !centerSlot.GetWall(Side.Top) ? SlotMask.Top : SlotMask.Empty);
			mask |= (CheckSlotForSwap(centerSlot[Side.Bottom]) && !centerSlot.GetWall(Side.Bottom) ? SlotMask.Bottom : SlotMask.Empty);
			// This is plain assignment, not |=, so if the center can't swap every neighbour bit is
			// dropped and the result is 0.
			mask = (CheckSlotForSwap(centerSlot) ? (byte)(mask | SlotMask.Center) : SlotMask.Empty);

			return mask;
		}

		/// <summary>
		/// Patterns are tried from most bits to fewest, and one matches when all its bits are in
		/// the mask, so the largest fitting shape wins. Mask 31 matches Cross before any T, and
		/// mask 21 first matches L_Left (21). With no match it returns false with default settings
		/// (null name, pattern 0).
		/// </summary>
		private bool CheckPatternForMask(byte slotMask, out MaskSettings settings)
		{
			bool result = true;

			if (CheckMaskForPattern(slotMask, SwapMaskPattern.Cross))
			{
				settings = new MaskSettings(MaskName.Cross, SwapMaskPattern.Cross);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.T_Left))
			{
				settings = new MaskSettings(MaskName.T, SwapMaskPattern.T_Left);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.T_Up))
			{
				settings = new MaskSettings(MaskName.T, SwapMaskPattern.T_Up);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.T_Right))
			{
				settings = new MaskSettings(MaskName.T, SwapMaskPattern.T_Right);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.T_Bottom))
			{
				settings = new MaskSettings(MaskName.T, SwapMaskPattern.T_Bottom);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.I_Right))
			{
				settings = new MaskSettings(MaskName.I, SwapMaskPattern.I_Right);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.I_Up))
			{
				settings = new MaskSettings(MaskName.I, SwapMaskPattern.I_Up);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.L_Left))
			{
				settings = new MaskSettings(MaskName.L, SwapMaskPattern.L_Left);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.L_Up))
			{
				settings = new MaskSettings(MaskName.L, SwapMaskPattern.L_Up);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.L_Right))
			{
				settings = new MaskSettings(MaskName.L, SwapMaskPattern.L_Right);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.L_Bottom))
			{
				settings = new MaskSettings(MaskName.L, SwapMaskPattern.L_Bottom);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.i_Left))
			{
				settings = new MaskSettings(MaskName.i, SwapMaskPattern.i_Left);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.i_Up))
			{
				settings = new MaskSettings(MaskName.i, SwapMaskPattern.i_Up);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.i_Right))
			{
				settings = new MaskSettings(MaskName.i, SwapMaskPattern.i_Right);
			}
			else if (CheckMaskForPattern(slotMask, SwapMaskPattern.i_Bottom))
			{
				settings = new MaskSettings(MaskName.i, SwapMaskPattern.i_Bottom);
			}
			else
			{
				result = false;
				settings = new MaskSettings();
			}

			return result;
		}

		/// <summary>
		/// A missing neighbour is never swappable, and a slot FieldAssistant reports locked isn't
		/// either. An empty slot is swappable; a slot with a chip is swappable only when that chip
		/// lacks LockSwap.
		/// </summary>
		private bool CheckSlotForSwap(Slot slot)
		{
			return (slot != null && !FieldAssistant.Instance.IsSlotLocked(slot, false) && (!slot.GetChip() || !slot.GetChip().LockSwap));
		}

		/// <summary>
		/// Extra bits in checkedMask are allowed; only the bits of pattern must all be set.
		/// </summary>
		private bool CheckMaskForPattern(byte checkedMask, byte pattern)
		{
			return (checkedMask & pattern) == pattern;
		}

		/// <summary>
		/// T_Left, I_Up, L_Left and i_Up set no rotation, and the others turn in 90-degree steps.
		/// The subset test runs on an exact pattern, so the first listed pattern contained in it
		/// decides; for Cross that is T_Left.
		/// </summary>
		private void SetDirection(UIImageMaskController mask, byte pattern)
		{
			if (CheckMaskForPattern(pattern, SwapMaskPattern.Cross))
			{

			}

			if (CheckMaskForPattern(pattern, SwapMaskPattern.T_Left))
			{

			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.T_Up))
			{
				mask.rotation = 90.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.T_Right))
			{
				mask.rotation = 180.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.T_Bottom))
			{
				mask.rotation = 270.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.I_Right))
			{
				mask.rotation = 90.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.I_Up))
			{

			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.L_Left))
			{

			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.L_Up))
			{
				mask.rotation = 90.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.L_Right))
			{
				mask.rotation = 180.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.L_Bottom))
			{
				mask.rotation = 270.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.i_Left))
			{
				mask.rotation = 270.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.i_Up))
			{

			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.i_Right))
			{
				mask.rotation = 90.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.i_Bottom))
			{
				mask.rotation = 180.0f;
			}
			else if (CheckMaskForPattern(pattern, SwapMaskPattern.Dot))
			{
			}

			mask.ApplyParams();
		}

		/// <summary>
		/// Pairs the mask name passed to UIImageMaskController.Create with the pattern SetDirection
		/// turns into a rotation.
		/// </summary>
		private struct MaskSettings
		{
			public string name;
			public byte pattern;

			public MaskSettings(string maskName, byte maskPattern)
			{
				name = maskName;
				pattern = maskPattern;
			}
		}

		private class MaskName
		{
			public const string Cross = "4";
			public const string T = "3";
			public const string L = "5";
			public const string i = "1";
			public const string I = "2";
			public const string Dot = "0";
		}

		/// <summary>
		/// Unions of SlotMask bits; T_Up, for example, is Top | Left | Right | Center = 23.
		/// </summary>
		private class SwapMaskPattern
		{
			public const byte Cross = (SlotMask.Left | SlotMask.Right | SlotMask.Top | SlotMask.Bottom | SlotMask.Center);
			public const byte T_Up = (SlotMask.Top | SlotMask.Left | SlotMask.Right | SlotMask.Center);
			public const byte T_Right = (SlotMask.Top | SlotMask.Right | SlotMask.Bottom | SlotMask.Center);
			public const byte T_Bottom = (SlotMask.Left | SlotMask.Right | SlotMask.Bottom | SlotMask.Center);
			public const byte T_Left = (SlotMask.Top | SlotMask.Left | SlotMask.Bottom | SlotMask.Center);
			public const byte I_Up = (SlotMask.Top | SlotMask.Bottom | SlotMask.Center);
			public const byte I_Right = (SlotMask.Left | SlotMask.Right | SlotMask.Center);
			public const byte i_Up = (SlotMask.Top | SlotMask.Center);
			public const byte i_Right = (SlotMask.Right | SlotMask.Center);
			public const byte i_Bottom = (SlotMask.Bottom | SlotMask.Center);
			public const byte i_Left = (SlotMask.Left | SlotMask.Center);
			public const byte L_Up = (SlotMask.Top | SlotMask.Right | SlotMask.Center);
			public const byte L_Right = (SlotMask.Right | SlotMask.Bottom | SlotMask.Center);
			public const byte L_Bottom = (SlotMask.Left | SlotMask.Bottom | SlotMask.Center);
			public const byte L_Left = (SlotMask.Top | SlotMask.Left | SlotMask.Center);
			public const byte Dot = (SlotMask.Center);
		}

		/// <summary>
		/// One bit per side plus Center, so any set of open sides fits in a byte and combines with
		/// |.
		/// </summary>
		private class SlotMask
		{
			public const byte Empty = 0;
			public const byte Left = 1;
			public const byte Right = 2;
			public const byte Top = 4;
			public const byte Bottom = 8;
			public const byte Center = 16;
		}
	}
}
