/// <summary>
/// Base for all row wrappers.
/// </summary>
public class DataItemBase
{
    public DataItemBase()
    {

    }

    /// <summary>
    /// Never read.
    /// </summary>
    protected bool isInit = true;
}
