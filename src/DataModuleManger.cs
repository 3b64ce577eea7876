/*
 * Keeps one instance of each data module in a dictionary keyed by the module's GetName string,
 * reached through the SingleBase singleton. RegisterDataModule must run before any module is used.
 * It first creates the shared localModelManager that every module constructor reads its tables
 * from, then constructs and registers each module. Registering a name twice calls the old module's
 * OnUnregister and then replaces it.
 */
using System.Collections.Generic;

public class DataModuleManger : SingleBase<DataModuleManger>
{
    private Dictionary<string, DataModuleBase> dmDic = new Dictionary<string, DataModuleBase>();

    /// <summary>
    /// 已加载的数据表腳本
    /// </summary>
    public static LocalModels.LocalModelManager localModelManager;

    #region Use Method
    /// <summary>
    /// 注册所有DataModule
    /// </summary>
    public void RegisterDataModule()
    {
        // 初始化数据中心管理器
        localModelManager = new LocalModels.LocalModelManager();

        // Modules build their data in their constructors, so they are created in this order.
        // BoxRewardDataModule reaches ActorDataModule only later, inside GetRewardType, not while
        // it is being constructed.
        Register(new EnemyDataModule());
        Register(new ActorDataModule());
        Register(new LevelDataModule());
        Register(new LanguageDataModule());
        Register(new TaskDataModule());
        Register(new BoxRewardDataModule());
        Register(new SignInDataModule());
    }

    #endregion

    #region Base Method
    void Register(DataModuleBase dataModule)
    {
        // A module already under the same name gets OnUnregister before it is overwritten.
        if (dmDic.ContainsKey(dataModule.GetName()))
        {
            if (dmDic[dataModule.GetName()] != null)
            {
                dmDic[dataModule.GetName()].OnUnregister();
            }
        }

        dmDic[dataModule.GetName()] = dataModule;
        dataModule.OnRegister();
    }
    
    public void Unregister(DataModuleBase dm)
    {
        if (dmDic.ContainsKey(dm.GetName()))
        {
            if (dmDic[dm.GetName()] != null)
            {
                dmDic[dm.GetName()].OnUnregister();
            }
            // Modules that are not registered are ignored.
            dmDic.Remove(dm.GetName());
        }
    }

    public void ClearAll()
    {
        foreach (var item in dmDic)
        {
            if (item.Value != null)
            {
                item.Value.OnUnregister();
            }
        }
        dmDic.Clear();
    }
    public static T GetDataModule<T>() where T : DataModuleBase
    {
        // The lookup key is typeof(T).ToString(). It matches the default GetName only when T is
        // the module's exact runtime type. A missing module yields null.
        string key = typeof(T).ToString();
        if (SingleBase<DataModuleManger>.getInstance.dmDic.ContainsKey(key))
        {

            return SingleBase<DataModuleManger>.getInstance.dmDic[key] as T;
        }
        return default(T);
    }
    #endregion
}
