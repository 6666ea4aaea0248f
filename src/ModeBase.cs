/*
 * Base for the game modes; its four virtual hooks do nothing unless a mode overrides them.
 */
using UnityEngine;

public class ModeBase
{
    public GameMain gameMain;

    public virtual void Update()
    {

    }

    public virtual void Reset()
    {

    }

    public virtual void Realease()
    {

    }

    public virtual void ActiveGame()
    {

    }
}
