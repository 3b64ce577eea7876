/*
 * Base for UI views. On Awake it records the object name and Canvas, then indexes every descendant
 * transform by name so subclasses can fetch components by name. Show(bool) toggles the GameObject,
 * runs the Open or Close hook, and fires a one-shot close callback. OnBtnCloseClick plays the
 * group-999 tween backwards before closing the view through UIManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBase
{
    /// <summary>
    /// 界面名称
    /// </summary>
    protected string viewName;           //界面名词
    public string ViewName { get { return viewName; } }

    /// <summary>
    /// UI组件
    /// </summary>    
    private Dictionary<string, Transform> objDic = new Dictionary<string, Transform>();//存储节点对象

    /// <summary>
    /// 界面被隐藏后被调用
    /// </summary>
    public System.Action CloseCallBack;    

    [HideInInspector]
    public Canvas Canvas;

    /// <summary>
    /// 是否强制置顶
    /// </summary>
    public bool isMaxLayer;

    /// <summary>
    /// 初始化界面
    /// </summary>
    protected override void Awake()
    {        
        // UIManager.OnCloseAll checks this name for "MainUI".
        viewName = gameObject.name;
        Canvas = transform.GetComponent<Canvas>();

        // Awake runs before OnEnable, so the name index is ready before OnActive.
        InitView();
    }

    protected virtual void InitView()
    {
        CheckObjDic(this.transform);        //查找物体并进行绑定
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        OnActive();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        OnDisActive();
    }

    /// <summary>
    /// 界面激活
    /// </summary>
    protected virtual void OnActive()
    {

    }

    /// <summary>
    /// 界面隐藏
    /// </summary>
    protected virtual void OnDisActive()
    {

    }

    /// <summary>
    /// 界面打开
    /// </summary>
    protected virtual void Open()
    {

    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    protected virtual void Close()
    {
        
    }


    /// <summary>
    /// 控制界面显示隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void Show(bool isShow)
    {
        // The object is already active when Open runs. On hide, Close runs after deactivation.
        this.gameObject.SetActive(isShow);

        if (isShow)
        {
            Open();
            return;
        }

        Close();

        if(CloseCallBack != null)
        {
            CloseCallBack();
            // Cleared after the call, so each Close<T> request fires its callback once.
            CloseCallBack = null;
        }
    }

    /// <summary>
    /// 递归查找各节点下的UI物体，以字典的形式存储起来
    /// </summary>
    protected void CheckObjDic(Transform tran)
    {
        // The walk is depth-first and includes the root. A later transform with a duplicate name
        // replaces the earlier entry.
        objDic[tran.name] = tran;
        int count = tran.childCount;
        if (count == 0) return;
        for (int i = 0; i < count; i++)//查询UI下的所有子物体，并根据名字存储节点
        {
            CheckObjDic(tran.GetChild(i));
        }
    }

    /// <summary>
    /// 根据名称获取UI组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="cName"></param>
    /// <returns></returns>
    protected T GetChildElement<T>(string cName) where T : Component
    {
        // Returns null when the name is unknown or has no component of type T.
        return objDic.ContainsKey(cName) ? objDic[cName].GetComponent<T>() : null;
    }

    /// <summary>
    /// 根据层级管理类型（group）获取子物体上的动画
    /// </summary>
    protected Tween.TweenBase GetTweenByGroup(int group)
    {
        // Takes the first tween whose TriggerGroup matches, in the order Unity returns them.
        var tweens = transform.GetComponentsInChildren<Tween.TweenBase>();
        for (int i = 0; i < tweens.Length; i++)
        {
            var tween = tweens[i];
            if (tween.TriggerGroup == group)
                return tween;
        }
        return null;
    }

    /// <summary>
    /// 优先根据层级管理类型（group）播放反向动画再关闭UI
    /// 特殊：group 为 999，指UIView最外层右上角的关闭按钮，自动调用。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    protected void OnBtnCloseClick<T>() where T : UIBase
    {
        var tween = GetTweenByGroup(999);
        if (tween == null)
        {
            OnCloseTweenEvent<T>();
        }else
        {
            tween.PlayBackwards(OnCloseTweenEvent<T>);
        }
    }

    void OnCloseTweenEvent<T>() where T : UIBase
    {
        UIManager.getInstance.Close<T>();
    }
}
