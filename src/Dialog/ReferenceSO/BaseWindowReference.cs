#region using
using UnityEngine;
#endregion

namespace Dialog.ReferenceSO
{
    /// <summary>
    /// A ScriptableObject that resolves to a source object, either held directly or loaded from a
    /// bundle.
    /// </summary>
    public abstract class BaseReference<T> : ScriptableObject where T : Object
    {
        /// <summary>
        /// Returns the referenced source
        /// </summary>
        /// <returns>The source to be accessed</returns>
        public abstract T GetSource();

    }

    /// <summary>
    /// Base class for the reference dialog
    /// </summary>
    public abstract class ReferenceDialog : BaseReference<BaseDialog>
    {
        /// <summary>
        /// Static dialogs are instantiated once by DialogManager.ProccessDialogs and kept hidden
        /// for reuse.
        /// </summary>
        public bool IsStatic = false;
    }


    /// <summary>
    /// Holds all constants used.
    /// </summary>
    public class Constants
    {
        public const string CREATE_ASSET_MENU = "Scriptable Objects/References/";
        public const string WINDOW_CONTEXT = "CONTEXT/UIGameWindow/Create Direct References";
    }
}
