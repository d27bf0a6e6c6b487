/*
 * Builds the texts, image names and invite link for one social share from share settings, an item
 * id and a sign key. Titles, subjects, bodies and image names are format templates that take the
 * id as {0}. The link is the stored URI format filled with the base URL, the current player id, a
 * hash of that id plus the sign key, the image id, and the title and description template ids for
 * the current language.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Settings;
using UnityEngine;

public struct SocialShareParams
{
    private readonly SocialShareSettings shareSettings;
    private readonly string id;
    private readonly string langCode;
    private string localizationSheet;
    private string URI;
    private string signKey;

    public SocialShareParams(SocialShareSettings pShareSettings, string pId, LanguageCode pLangCode, string signKey, string uri = "",
        string sheetName = "Facebook")
    {
        shareSettings = pShareSettings;
        id = pId;
        this.signKey = signKey;
        URI = uri;
        langCode = pLangCode.ToString().ToLower();
        localizationSheet = sheetName;
    }

    public string GetURIFormat()
    {
        return URI;
    }
    
    /// <summary>
    /// Fills the URI format by position: {0} base URL, {1} player id, {2} hash, {3} image id, {4}
    /// title id, {5} description id. A non-empty share id is then appended as &amp;p0=.
    /// </summary>
    public string GetURI()
    {
        var baseUrl = ResourceManager.GetGeneralSettings().GetBaseURL();
        var currentId = GameServer.Instance.GetActualId;
        var hash = MonoSingleton<GameController>.Instance.Invite.Md5Sum(currentId + signKey);
        
        var lang = Language.CurrentLanguage().ToString();

        var inviteLinkLocalization = ResourceManager.GetInviteLinkLocalizationController();
        var titleTmp = inviteLinkLocalization.CalcId(shareSettings.titleTmpl, lang);
        var descriptionTmpl = inviteLinkLocalization.CalcId(shareSettings.descriptionTemplate, lang);

        var itemId = id;
        var message = string.Empty;
        var uri = string.Format(GetURIFormat(), baseUrl, currentId, hash, GetImageId(), titleTmp, descriptionTmpl);
        
        if(!String.IsNullOrEmpty(itemId))
        {
            uri += string.Format("&p0={0}", itemId);
        }
        
        if (!String.IsNullOrEmpty(message))
        {
            uri += string.Format("&p1={0}", message);
        }

        return uri;
    }

    public SocialShareType GetShareType()
    {
        return shareSettings.type;
    }

    public string GetShareId()
    {
        return id;
    }

    public string GetLocalizedTitle()
    {
        return string.Format(GetTitleTempalate(), id);
    }

    private string GetTitleTempalate()
    {
        return Language.Get(shareSettings.titleTmpl, localizationSheet);
    }

    public string GetLocalizedSubject()
    {
        return string.Format(GetDescriptionTemplate(), id);
    }

    private string GetDescriptionTemplate()
    {
        return Language.Get(shareSettings.descriptionTemplate, localizationSheet);
    }


    /// <summary>
    /// Produces the same text as GetLocalizedSubject.
    /// </summary>
    public string GetLocalizedBody()
    {
        return String.Format(Language.Get(shareSettings.descriptionTemplate, localizationSheet), id);
    }

    public string GetImageName()
    {
        return String.Format(shareSettings.imageNameTemplate, id);
    }

    /// <summary>
    /// Joins the network base URL, the bundle storage path and GetImageName().
    /// </summary>
    public string GetImageURL()
    {
        return ConstantsNetwork.GetBaseURL() + "/v2-bundles/storage/" + GetImageName();
    }

    public string GetImageId()    
    {
        return string.Format(shareSettings.imageIdFormat, id);
    }
}
