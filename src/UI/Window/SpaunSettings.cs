/*
 * Inspector pair of a flight target transform and a GameObject.
 */
using UnityEngine;


namespace UI.Window
{
    [System.Serializable]
    public class SpaunSettings
    {
        public Transform TargetToFly;
        public GameObject CurrentGO;
    }
}
