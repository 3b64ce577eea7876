using UnityEngine;

/// <summary>
/// Loads assets by name from a folder under Resources: views from "Prefab/UI/", sprites from "Sprite/".
/// </summary>
public static class ResourcesManager
{
    public static T Load<T>(string name, string folder) where T : Object
    {
        return Resources.Load<T>(folder + name);
    }

    /// <summary>
    /// A view's prefab is named after its class, e.g. "Prefab/UI/MainUI".
    /// </summary>
    public static T GetView<T>(bool isUI) where T : Component
    {
        return Load<T>(typeof(T).Name, isUI ? "Prefab/UI/" : "Prefab/");
    }

    public static Sprite GetSprite(string name, bool isUI = false)
    {
        return Load<Sprite>(name, isUI ? "Sprite/UI/" : "Sprite/");
    }
}
