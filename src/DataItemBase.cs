/// <summary>
/// Base for all row wrappers.
/// </summary>
public class DataItemBase
{
    public DataItemBase()
    {

    }

    /// <summary>
    /// Never read in the shown code.
    /// </summary>
    protected bool isInit = true;
}
