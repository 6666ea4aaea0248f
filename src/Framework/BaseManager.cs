using UnityEngine;

/*
 * Base of the game's managers: a Single with Init, a per-frame Update and the init flag.
 */
public class BaseManager<T> : Single<T> where T : new()
{
    public bool m_IsInit;

    public static T _Instance
    {
        get { return m_Instance; }
    }

    public virtual bool Init(params object[] pParas)
    {
        m_IsInit = true;
        return true;
    }

    public virtual void Update(float SecTime)
    {
    }

    public void DontDestroyOnLoad(GameObject pObj)
    {
        Object.DontDestroyOnLoad(pObj);
    }
}
