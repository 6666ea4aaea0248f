/*
 * Death state: on entry grounds the hero and plays the die animation once, without looping.
 */
using UnityEngine;

public class HeroStateDead : HeroStateBase
{

    public HeroStateDead(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Dead;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("die", false);
    }
}
