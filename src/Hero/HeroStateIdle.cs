/*
 * Standing state: loops StandBy on entry and calls StandOnGround again on every frame while idle.
 */
using UnityEngine;

public class HeroStateIdle : HeroStateBase
{

    public HeroStateIdle(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Idle;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("StandBy", true);
    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.StandOnGround();
    }
}
