/*
 * Marathon run: the Move state whose speed factor comes from GameMain's GetMarathonRunSpeed each
 * frame instead of 1.
 */
using UnityEngine;

public class HeroStateMaraMove : HeroStateMove
{
    public HeroStateMaraMove(Hero _hero, HeroMachine _host) : base(_hero, _host)
    {
        m_StateType = StateType.MaraMove;
    }

    //速度随声音大小，GetMarathonRunSpeed同时刷新速度条
    public override float GetSpeedRate()
    {
        return Single<Global>.m_Instance.mGameMain.GetMarathonRunSpeed();
    }
}
