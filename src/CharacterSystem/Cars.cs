/*
 * Two character types. CarObject casts a ray ahead each frame and, while another car is in range,
 * copies that car's current speed; once the way is clear it restores its own saved movement.
 * CatPerson links a MainCharacterAI, when one is present, to its name.
 */
using Assets.Scripts.Core.Types;
using UnityEngine;

namespace CharacterSystem
{
	public class CarObject : BaseCharacter
	{
		private Transform _tr;

		private RaycastHit _hit;

		private bool _isSpeedChanged;

		private ICharacterMovement _tempMovement;

		private Vector3 _posfixUp = new Vector3(0f, 0.5f, 0f);

		/// <summary>
		/// The ray starts half a unit above the pivot and reaches 8 units ahead.
		/// </summary>
		private float _maxDistance = 8f;

		private void Start()
		{
			_tr = GetTransform();
		}

		private void Update()
		{
			CheckObstacle();
		}

		public void CheckObstacle()
		{
			Vector3 origin = _tr.position + _posfixUp;
			if (Physics.Raycast(origin, _tr.forward, out _hit, _maxDistance))
			{
				CarObject component = _hit.collider.GetComponent<CarObject>();
				if (component != null && component != null)
				{
					// The original movement is saved only on the first hit, so later frames, after
					// speed matching, can't overwrite it.
					if (!_isSpeedChanged)
					{
						_isSpeedChanged = true;
						_tempMovement = MovementController.GetCharacterMovement();
					}
					MovementController.SetCurrentSpeed(component.MovementController.GetCurrentSpeed());
					return;
				}
			}
			if (_isSpeedChanged)
			{
				_isSpeedChanged = false;
				MovementController.SetCharacterMovement(_tempMovement);
			}
		}
	}

	public class CatPerson : BaseCharacter
	{
		private GameController _gameController;

		protected override void Awake()
		{
			base.Awake();
			CharacterAI = GetComponent<MainCharacterAI>();
			if (CharacterAI != null)
			{
				CharacterAI.characterName = characterName;
			}
		}

		public override void OnBuildingClick(EatState state)
		{
		}

		private void Start()
		{
		}
	}
}
