/*
 * Gives lazy access to one instance of T. The getter returns the cached component if there is one,
 * otherwise the first T found among loaded objects. Failing both, it creates a new GameObject
 * named after T, adds T to it, and keeps it across scene loads.
 */
using UnityEngine;

/// <summary>
/// 单例化模板, 用于直接获取类对象
/// </summary>
/// <typeparam name="T">需要单例的类名</typeparam>
public class Singleton<T>: MonoBehaviour where T : MonoBehaviour
{
    #region Parameter

    /// <summary>
    /// 挂载类实例
    /// </summary>
    private volatile static T _instance;

    #endregion

    #region BaseFun

    public Singleton()
    {
        
    }

    /// <summary>
    /// 单例化模板实体
    /// </summary>
    public static T Instance
    {
        get
        {
            // Unity's null comparison treats a destroyed component as null, so a destroyed
            // instance is looked up or recreated.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                GameObject singletonGameObject = new GameObject();

                singletonGameObject.name = typeof(T).Name;

                _instance = singletonGameObject.AddComponent<T>();

                DontDestroyOnLoad(singletonGameObject);
            }

            return _instance;
        }
    }

    #endregion
}
