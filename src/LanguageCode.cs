/// <summary>
/// Languages of the game's texts; the name is the folder of their texts under Resources/Languages.
/// </summary>
public enum LanguageCode
{
    EN,
    RU,
    DE,
    FR,
    ES,
    IT,
    PT,
    TR,
    NL,
    PL,
    JA,
    KO,
    ZH,
    AR
}
