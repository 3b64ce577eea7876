/*
 * Singleton that loads, caches and layers UI views, one per type name. Open reuses a cached view
 * or instantiates its prefab from ResourcesManager under UIRoot, sets the Canvas sorting order,
 * then shows it. Close hides a cached view with an optional callback. SetUIRoot and SetUICamera
 * should run before the first load, since LoadView parents views and assigns the camera from them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI层管理类
/// 负责管理用户界面的加载和控制界面的显示状态
/// </summary>
public class UIManager : SingleBase<UIManager>
{
    /// <summary>
    /// UI界面缓存
    /// </summary>
    private Dictionary<string, UIBase> dicView = new Dictionary<string, UIBase>();

    private Transform uiRoot;
    public Transform UIRoot { get { return uiRoot; } }

    private Camera uiCamera;
    public Camera UiCamera { get { return uiCamera; } }

    List<UIBase> listView = new List<UIBase>();
    int baseOrder = 0;
    
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="root"></param>
    public void SetUIRoot(Transform root)
    {
        uiRoot = root;
    }

    public void SetUICamera(Camera camera)
    {
        uiCamera = camera;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <typeparam name="T">窗口类</typeparam>
    /// <returns></returns>
    public T Open<T>() where T : UIBase
    {
        T view = GetView<T>();
        if (view == null)//如果要打开的界面未加载，则加载界面预设体
            view = LoadView<T>(UIRoot);
        // Example: active views at orders 50 and 100. Opening a different type gives 150, while
        // reopening the type already at 100 stays at 100. With nothing active the base of 0 gives
        // 50. isMaxLayer views always take 9999.
        if (view.Canvas != null)
        {
            if (view.isMaxLayer)
                view.Canvas.sortingOrder = 9999;
            else
            {
                UIBase topView;
                int order = GetMaxOrder(out topView);
                if (topView == null || topView.GetType() != view.GetType())
                    view.Canvas.sortingOrder = order + 50;
                else
                    view.Canvas.sortingOrder = order;
            }
        }
        view.Show(true);
        return view;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <typeparam name="T">窗口类</typeparam>
    public void Close<T>(System.Action CallBack = null) where T : UIBase
    {
        var view = GetView<T>();
        if (view == null)//如果要关闭的界面未加载，则返回
            return;
        // A null callback also clears any earlier one before the view hides.
        view.CloseCallBack = CallBack;
        view.Show(false);
    }

    /// <summary>
    /// 获取界面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetView<T>() where T : UIBase
    {
        // The same full type name keys the cache in LoadView, so each type maps to a single
        // instance.
        string viewName = typeof(T).ToString();
        if (dicView.ContainsKey(viewName))
            return dicView[viewName] as T;
        return null;
    }

    /// <summary>
    /// 加载界面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T LoadView<T>(Transform parent = null) where T : UIBase
    {
        string viewName = typeof(T).ToString();
        T view = null;
        // Any failure while loading or instantiating is rethrown as an exception naming the view
        // type.
        try
        {
            view = Object.Instantiate(ResourcesManager.GetView<T>(true));
        }
        catch
        {
            throw (new System.Exception("找不到资源文件错误！！！资源名：" + typeof(T).ToString()));
        }

        if (view.Canvas != null)
            view.Canvas.worldCamera = UiCamera;

        if (parent == null)
            view.transform.SetParent(UIRoot);
        else
            view.transform.SetParent(parent);

        // SetParent keeps the world transform by default, so scale and position are reset to sit
        // on the parent.
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = Vector3.zero;

        dicView[viewName] = view;
        listView.Add(view);
        return view;
    }

    int GetMaxOrder(out UIBase view)
    {
        int order = baseOrder;
        view = null;

        for (int i = 0; i < listView.Count; i++)
        {
            // Only active views with a Canvas count. Because the test is strictly greater, a tie
            // keeps the view loaded first.
            if (listView[i].Canvas != null && listView[i].gameObject.activeSelf && listView[i].Canvas.sortingOrder > order)
            {
                order = listView[i].Canvas.sortingOrder;
                view = listView[i];
            }
        }

        return order;
    }

    //关闭UI
    public void OnCloseAll()
    {
        for (int i = 0; i < listView.Count; i++)
        {
            // Views whose name contains "MainUI" stay open; every other open view is hidden.
            if (!listView[i].ViewName.Contains("MainUI") && listView[i].gameObject.activeSelf)
                listView[i].Show(false);
        }
    }
}
