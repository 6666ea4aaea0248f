/*
 * Win state: on entry grounds the hero and plays the win animation on a loop.
 */
using UnityEngine;

public class HeroStateWin : HeroStateBase
{

    public HeroStateWin(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Win;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("win", true);
    }
}
