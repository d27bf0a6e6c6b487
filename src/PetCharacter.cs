/*
 * Character holding its animal collection entry and a pets controller.
 */
using CharacterSystem;
using UnityEngine;

public class PetCharacter : BaseCharacter
{
    public AnimalCollectionElement animalPet;
    public PetsController petsCont;
}
