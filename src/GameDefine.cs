public enum ItemPriceType
{
    gold,
    showAds,
    dayLogin,
}

public enum GameObjectType
{
    character,
    gold,
}

/// <summary>
/// The order the language table's columns are read in; Count is the number of languages.
/// </summary>
public enum LanguageType
{
    kor,
    eng,
    fr,
    es,
    de,
    zh_chs,
    rus,
    jpn,
    arb,
    vie,
    zh_cht,
    Count,
}

public enum AdsType
{
    character01,
    shopCard,
}

public enum UIMessageDefine
{
    SelectCharacter,
    PlayCharacterEnable,
    AccuieCardCharacter,
}

/// <summary>
/// OK is a notice with one button, OKCancel one with two.
/// </summary>
public enum UIPopupOKStype
{
    OK,
    OKCancel,
}
