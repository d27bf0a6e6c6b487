/*
 * Wraps a character object for the systems that move, animate, save and show it. Awake caches the
 * MovementController, CharacterAnimatorController and MainCharacterAI, any of which may be absent,
 * so the other methods check them before use. Skin state is the active child among _skins together
 * with _currentSkin. SetCharacterSkin keeps the two in step, and both skin getters read the field.
 */
using Assets.Scripts.Core.Types;
using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// A character of the garden: its movement, animator and AI components, and its skins, the
    /// child objects listed in _skins, of which one is active.
    /// </summary>
    public class BaseCharacter : MonoBehaviour, ICachedCharacter
    {
        public string characterName;
        public bool IgnoreSave;
        public Vector3 dialogueOffset;
        public CharacterDialogueType DialogueType;

        [SerializeField]
        private Transform _cameraPoint;

        [SerializeField]
        private GameObject[] _skins = new GameObject[0];

        public MainCharacterAI CharacterAI { get; protected set; }
        public MovementController MovementController { get; private set; }
        public CharacterAnimatorController AnimController { get; private set; }

        private string _currentSkin = string.Empty;

        /// <summary>
        /// Where the camera looks when it follows the character: its camera point, else itself.
        /// </summary>
        public Transform CameraPoint
        {
            get { return _cameraPoint != null ? _cameraPoint : transform; }
        }

        protected virtual void Awake()
        {
            // GetComponent gives null when a component is missing, which is why the later null
            // checks are needed.
            MovementController = GetComponent<MovementController>();
            AnimController = GetComponent<CharacterAnimatorController>();
            CharacterAI = GetComponent<MainCharacterAI>();
        }

        public virtual void OnBuildingClick(EatState state)
        {
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetRotation(Vector3 rotation)
        {
            transform.rotation = Quaternion.Euler(rotation);
        }

        public bool CheckCharacterSkin(string skinName)
        {
            return FindSkin(skinName) != null;
        }

        /// <summary>
        /// An empty or unknown name wears the first skin; without skin objects the name is kept.
        /// </summary>
        public void SetCharacterSkin(string skinName)
        {
            // Example with skins A and B: "B" activates B and stores "B", while "X" or an empty
            // name falls back to A and stores "A". With no skins, "X" is stored as given and null
            // becomes an empty string.
            var skin = FindSkin(skinName) ?? (_skins.Length > 0 ? _skins[0] : null);
            foreach (var s in _skins)
            {
                s.SetActive(s == skin);
            }
            _currentSkin = skin != null ? skin.name : skinName ?? string.Empty;
        }

        public string GetActiveSkinName()
        {
            return _currentSkin;
        }

        private GameObject FindSkin(string skinName)
        {
            if (string.IsNullOrEmpty(skinName))
                return null;
            foreach (var s in _skins)
            {
                // Skins are matched by child object name, and the first match wins.
                if (s.name == skinName)
                    return s;
            }
            return null;
        }

        public bool IsEnabled()
        {
            // activeSelf reads only this object's own flag, so it stays true under an inactive
            // parent.
            return gameObject.activeSelf;
        }

        public void Enable()
        {
            // The object is activated before the AI is switched on.
            gameObject.SetActive(true);
            if (CharacterAI != null)
                CharacterAI.Enable(true);
        }

        public void Disable()
        {
            // On disable, the AI is switched off and movement is reset before the object is
            // deactivated.
            if (CharacterAI != null)
                CharacterAI.Enable(false);
            if (MovementController != null)
                MovementController.ResetMovement();
            gameObject.SetActive(false);
        }

        public string GetCharacterName()
        {
            return characterName;
        }

        public string GetPrefabName()
        {
            return gameObject.name;
        }

        public string GetCurrentCharacterSkin()
        {
            return _currentSkin;
        }

        public bool IsIdleEnabled()
        {
            // False when there is no AI component.
            return CharacterAI != null && CharacterAI.IsEnabledInSave;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public Vector3 GetRotation()
        {
            // Returns Euler angles, the form SetRotation takes back.
            return transform.rotation.eulerAngles;
        }

        public string GetAnimBoolParam()
        {
            // Empty when there is no animator controller.
            return AnimController != null ? AnimController.GetCurrentBoolParameter() : string.Empty;
        }
    }
}
