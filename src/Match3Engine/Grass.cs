/*
 * Multi-layer grass substrate whose level is the number of hits it can take, with sprites indexed
 * by level minus one. Matches and hammer hits call TryCrush. The last hit removes the grass from
 * its slot and reports it to CollectLevelLogic. The instance registers with FieldAssistant's cache
 * on Awake and removes itself on destroy.
 */
using Core.InputModule.GameHandlers;
using UnityEngine;

namespace Match3Engine
{
	public class Grass : Substrate
	{
		public Sprite[] sprites;

		SpriteRenderer sr;

		public int level = 1;

		void Awake()
		{
			sr = GetComponent<SpriteRenderer>();
			FieldAssistant.Instance.CacheItem(this);
		}

		void OnDestroy()
		{
			if (FieldAssistant.HasInstance)
			{
				FieldAssistant.Instance.RemoveCachedItem(this);
			}
		}

		public void Initialize(int power)
		{
			level = power;

			// A level beyond the sprite array keeps the current sprite, and level 3 shows
			// sprites[2].
			if (level - 1 < sprites.Length)
			{
				sr.sprite = sprites[level - 1];
			}
		}

		public void TryCrush()
		{
			// Grass already at level 0 ignores further hits.
			if (level <= 0)
			{
				return;
			}
			else
			{
				level--;
				ContentAssistant.Instance.PlayItemCrushEffect<EffectBase>("Grass", transform.position);
                AudioAssistant.Instance.Shot(AudioFXData.CrushClipName);
            }

			// When level 1 drops to 0 the grass is destroyed. Unity's Destroy takes effect after
			// the current frame, so the transform is still readable for the collect data below.
			// Level 2 dropping to 1 instead shows sprites[0].
			if (level < 1)
			{
				Animation anim = GetComponent<Animation>();
				anim.Play("Destroy");
				slot.RemoveSubstrate<Grass>();
				Destroy(gameObject);

				CollectLevelLogic levelLogic = Match3Engine.SessionAssistant.logic as CollectLevelLogic;
				CollectItemData data = new CollectItemData();
				data.id = Id;
				data.mechSettingsName = "Grass";
				data.item = transform;
				data.bornPos = transform.position;

				levelLogic.Collect(data);
			}
			else if (level - 1 < sprites.Length)
			{
				sr.sprite = sprites[level - 1];
			}
		}

		public bool OnMatch()
		{
			AudioAssistant.Instance.Shot(AudioFXData.MatchClipName);
			TryCrush();
			// Returns false after crushing.
			return false;
		}

		public void OnClick(IHandlerVisitor visitor)
		{
			visitor.OnClick(this);
		}

		public override void OnHammerClick(HammerHandlerVisitor visitor)
		{
			visitor.ApplyHammer(this, () => { TryCrush(); return true; });
		}

		/// <summary>
		/// A plain tap does not damage grass: it only plays the tap effect, a click sound and the
		/// "Locked" animation, then returns false.
		/// </summary>
		public override bool OnDefaultClick(Slot selected)
		{
			MechanicSet settings = MechanicsManager.Instance.GetMechanicSetByName(LevelLoadController.Match3Type, "Grass");
			if (settings)
			{
				settings.PlayEffect<EffectBase>("Tap", transform.position);
			}

			AudioAssistant.Instance.Shot(AudioFXData.ClickClipName);
			GetComponent<Animation>().Play("Locked");
			return false;
		}
	}
}
