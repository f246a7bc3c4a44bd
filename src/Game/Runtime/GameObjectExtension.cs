using System;
using UnityEngine;

/// <summary>
/// GameObject helpers the game calls from files that import only UnityEngine.
/// </summary>
public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static Component GetOrAddComponent(this GameObject go, Type type)
    {
        Component component = go.GetComponent(type);
        if (component == null)
        {
            component = go.AddComponent(type);
        }
        return component;
    }

    /// <summary>
    /// The first descendant (inactive ones included) with that name, or null.
    /// </summary>
    public static GameObject FindName(this GameObject go, string name)
    {
        foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
        {
            if (child != go.transform && child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves the object and all its descendants to the named layer.
    /// </summary>
    public static void ChangeLayer(this GameObject go, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }
}
