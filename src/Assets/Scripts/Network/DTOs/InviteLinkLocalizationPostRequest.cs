/*
 * Request body holding a list of localization entries, each with text, id, key and local fields.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Network.DTOs
{
    public class InviteLinkLocalizationPostRequest
    {
        public List<LocalizationTextElement> list;
        
        [System.Serializable]
        public class LocalizationTextElement
        {
            public string text;
            public string id;
            public string key;
            public string local;
        }
    }
}
