/*
 * Builds a numeric id from the position of a localization key and a language in two list assets.
 * The id is key index times 100 plus language index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Settings
{
    [CreateAssetMenu(fileName = "InviteLinkLocalizationController", menuName = "Scriptable Objects/Invite Link Localization Controller")]
    public class InviteLinkLocalizationController : ScriptableObject
    {
        public SocialSettings _socialSettings;

        [SerializeField]
        public List<string> localizationKeysMapping = new List<string>();

        [SerializeField]
        public List<string> langsMapping = new List<string>();

        public string CalcId(string localizatinKey, string lang)
        {
            int keyIndex = localizationKeysMapping.IndexOf(localizatinKey);
            int langIndex = langsMapping.IndexOf(lang);

            // Key 2 and language 5 give "205". An absent entry counts as -1, so a missing key with
            // language 5 gives "-95". Ids stay distinct only while there are fewer than 100
            // languages.
            return (keyIndex * 100 + langIndex).ToString();
        }
    }
}
