using UnityEngine;

/// <summary>
/// Helpers for building a scene's objects.
/// </summary>
public static class Scene
{
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        return obj;
    }
}
