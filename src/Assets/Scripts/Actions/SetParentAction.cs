/*
 * Reparents scene objects to one another by name as a one-shot action. Characters, buildings and
 * building skins are looked up through the game controller, and parentOption picks one of five
 * attach routines. Start applies the change and finishes at once; ForceFinish applies it as well,
 * so a skipped action still leaves the hierarchy in its final state. setParent chooses attach or
 * detach, and boneName narrows the parent to a named child transform. positionAfterParent and
 * rotationAfterParent then set the local pose, and most routines treat a zero vector as "leave
 * unchanged".
 */
using System.Linq;
using UnityEngine;
using CharacterSystem;


namespace Assets.Scripts.Actions
{
	public class SetParentAction : ScActionBase
	{
		/// <summary>
		/// Names the object being moved: a character or a building, depending on parentOption, or a
		/// skin name in SetBuildingSkinToBuilding.
		/// </summary>
		public string objectName = "Alice";
		public ParentState parentOption;
		public string parentName;
		/// <summary>
		/// Names the building skin in the skin options; Equals is called on this field, so it must
		/// be non-null whenever the building has a non-null skin.
		/// </summary>
		public string optionalName;
		public string boneName;
		public bool transferSpeed;
		public bool setParent;
		public Vector3 positionAfterParent;
		public Vector3 rotationAfterParent;


		public SetParentAction()
		{
		}

		public override void Start()
		{
			base.Start ();
		
			SetParent ();
			Finish ();
		}

		public override void ForceFinish()
		{
			base.ForceFinish ();

			SetParent();
		}


		/// <summary>
		/// An option value with no matching case leaves the hierarchy untouched.
		/// </summary>
		public void SetParent()
		{
			switch (parentOption) 
			{
			case ParentState.CharacterToCharacter:    
				SetCharacterToCharacter();                                                                  
				break;
			case ParentState.BuildingToCharacter:
				SetBuildingToCharacter ();
				break;
			case ParentState.BuildingSkinToCharacter:
				SetBuildingSkinToCharacter ();
				break;
			case ParentState.CharacterToBuildingSkin:    
				SetCharacterToBuildingSkin();                                                                  
				break;
			case ParentState.SetBuildingSkinToBuilding:    
				SetBuildingSkinToBuilding();                                                                  
				break;	
			}
		}

		private void SetCharacterToCharacter()
		{
			BaseCharacter moveCharacter = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(objectName);
			BaseCharacter newParent = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(parentName);

			if (moveCharacter != null && newParent != null)
			{
				if (setParent) 
				{
					if (!string.IsNullOrEmpty (boneName))
					{
						// Inactive children are searched too. If several transforms share
						// boneName, each match reparents in turn and the last one wins. If none
						// match, the character stays under its old parent, but the pose below is
						// still applied.
						Transform[] children = newParent.GetComponentsInChildren<Transform> (true);
					
						for (int i = 0; i != children.Length; i++) 
						{
							if (children [i].name == this.boneName)
							{
								moveCharacter.transform.SetParent (  !setParent ? null : children [i].transform, true);
							}
						}
					}
					else
					{
						// worldPositionStays is true, so the character keeps its world pose until
						// the local overrides below replace it.
						moveCharacter.transform.SetParent (  !setParent ? null : newParent.transform, true);
					}

					// Links the parent's TransferForwardSpeed, if it has one, so the parent's
					// movement is copied onto the attached character each frame.
					if(transferSpeed)
					{
						TransferForwardSpeed tfs = newParent.GetComponent<TransferForwardSpeed>();

						if(tfs != null)
							tfs.SetTransferTarget(moveCharacter.MovementController);
					}

					// Zero means "not set": (0, 1.5, 0) places the character 1.5 units above the
					// parent's origin, while (0, 0, 0) keeps the position that SetParent computed.
					if (!positionAfterParent.Equals (new Vector3 ())) 
					{
						moveCharacter.transform.localPosition = positionAfterParent;
					}

					if (!rotationAfterParent.Equals (new Vector3 ())) 
					{
						moveCharacter.transform.localEulerAngles = rotationAfterParent;
					}
				}
				else
				{
					// On the detach path the speed link is stopped first, and the character then
					// moves under the object tagged CharTag rather than to the scene root.
					TransferForwardSpeed tfs = newParent.GetComponent<TransferForwardSpeed>();

					if(tfs != null)
						tfs.SetTransferTarget(null);

					moveCharacter.transform.SetParent (GameObject.FindGameObjectWithTag("CharTag").transform, true);


					if (!positionAfterParent.Equals (new Vector3 ())) 
					{
						moveCharacter.transform.localPosition = positionAfterParent;
					}

					if (!rotationAfterParent.Equals (new Vector3 ())) 
					{
						moveCharacter.transform.localEulerAngles = rotationAfterParent;
					}
				}
			}
		}


		private void SetBuildingToCharacter()
		{
			Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(objectName);
			BaseCharacter character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(parentName);

			if(building != null && character != null)
			{
				if (!string.IsNullOrEmpty (boneName))
				{
					Transform[] children = character.GetComponentsInChildren<Transform> (true);

					for (int i = 0; i != children.Length; i++) 
					{
						if (children [i].name == this.boneName)
						{
							building.Object.transform.SetParent ( !setParent ? null : children [i].transform, true);
						}
					}
				}
				else
				{
					building.Object.transform.SetParent ( !setParent ? null : character.transform, true);
				}

				// Unlike the rotation below, the position override is applied only when attaching.
				if (setParent) 
				{
					if (!positionAfterParent.Equals (new Vector3 ())) 
					{
						building.Object.transform.localPosition = positionAfterParent;
					}
				}

				if (!rotationAfterParent.Equals (new Vector3 ())) 
				{
					building.Object.transform.localEulerAngles = rotationAfterParent;
				}
			}
		}


		private void SetCharacterToBuildingSkin()
		{
			BaseCharacter character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(objectName);

			if(character != null)
			{
				Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(parentName);

				if(building != null)
				{
					// Picks the first non-null skin of the parent building whose name equals
					// optionalName; with no match, nothing happens.
					GameObject skin = building.Object.buildingSkins.FirstOrDefault (x => x != null && optionalName.Equals (x.name));

					if(skin != null)
					{
						character.transform.SetParent ( !setParent ? null : skin.transform, true);

						if (setParent) 
						{
							if (!positionAfterParent.Equals (new Vector3 ())) 
							{
								character.transform.localPosition = positionAfterParent;
							}
						}

						if (!rotationAfterParent.Equals (new Vector3 ())) 
						{
							character.transform.localEulerAngles = rotationAfterParent;
						}
					}
				}
			}
		}


		/// <summary>
		/// Here objectName names a skin of the building given by parentName. Every skin with that
		/// name goes back under the building object, and position and rotation are applied even
		/// when they are zero.
		/// </summary>
		private void SetBuildingSkinToBuilding()
		{
			Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(parentName);

			if(building != null)
			{
				for (int i = 0; i < building.Object.buildingSkins.Length; i++) 
				{
					if (building.Object.buildingSkins [i] != null && building.Object.buildingSkins [i].name == objectName)
					{
						GameObject skin = building.Object.buildingSkins [i];

						skin.transform.SetParent (building.Object.gameObject.transform);
						skin.transform.localPosition = this.positionAfterParent;
						skin.transform.localEulerAngles = this.rotationAfterParent;
					}
				}
			}
		}



		/// <summary>
		/// objectName names the building that owns the skin, optionalName names the skin itself,
		/// and parentName names the character it is attached to.
		/// </summary>
		private void SetBuildingSkinToCharacter()
		{
			Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(objectName);

			if(building != null)
			{
				GameObject skin = building.Object.buildingSkins.FirstOrDefault (x => x != null && optionalName.Equals (x.name));

				if (skin != null)
				{
					BaseCharacter character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(parentName);

					if(character != null)
					{
						if (!string.IsNullOrEmpty (boneName))
						{
							Transform[] children = character.GetComponentsInChildren<Transform> (true);

							for (int i = 0; i != children.Length; i++) 
							{
								if (children [i].name == this.boneName)
								{
									skin.transform.SetParent ( !setParent ? null : children [i].transform, true);
								}
							}
						}
						else
						{
							skin.transform.SetParent ( !setParent ? null : character.transform, true);
						}

						if (setParent) 
						{
							if (!positionAfterParent.Equals (new Vector3 ())) 
							{
								skin.transform.localPosition = positionAfterParent;
								skin.transform.localEulerAngles = rotationAfterParent;
							}
						}
					}
				}
			}
		}
	}
}
