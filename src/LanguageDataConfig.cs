/*
 * Wraps one language config row and casts its EnumIndex column straight to LanguageType, so the
 * column values must match the enum's numeric values.
 */
using LocalModels.Bean;

public class LanguageDataConfig:DataItemBase
{
    private Language_Config dataTemp;

    private LanguageType languageType;
    public Language_Config DataTemp
    {
        get { return dataTemp; }
    }

    public LanguageDataConfig(Language_Config config)
    {
        dataTemp = config;
        
        languageType = (LanguageType)dataTemp.EnumIndex;

    }

    public LanguageType LanguageType
    {
        get { return languageType; }
    }
}
