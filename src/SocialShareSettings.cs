using System;

/// <summary>
/// Texts and image names of one kind of social share; the templates take the shared item's id.
/// </summary>
[Serializable]
public class SocialShareSettings
{
    public SocialShareType type;
    public string titleTmpl;
    public string descriptionTemplate;
    public string imageNameTemplate;
    public string imageIdFormat;
}
