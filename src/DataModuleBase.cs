/// <summary>
/// Base for data modules. The runtime type name returned by GetName keys DataModuleManger's
/// registry, and the register hooks do nothing by default.
/// </summary>
public class DataModuleBase
{
    public virtual string GetName()
    {
        return this.GetType().ToString();
    }

    public virtual void OnRegister()
    {
            
    }

    public virtual void OnUnregister()
    {
            
    }

    public DataModuleBase()
    {
        
    }
}
