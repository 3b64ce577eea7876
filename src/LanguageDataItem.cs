/*
 * Holds one language text row and exposes it as DataTemp, with nothing more.
 */
using LocalModels.Bean;

public class LanguageDataItem : DataItemBase
{
    private Language_Item dataTemp;

    public Language_Item DataTemp
    {
        get { return dataTemp; }
    }

    public LanguageDataItem(Language_Item item)
    {
        dataTemp = item;
    }
    
}
