/*
 * Failure state: on entry grounds the hero and loops StandBy, like idle entry but with no
 * per-frame grounding.
 */
using UnityEngine;

public class HeroStateFail : HeroStateBase
{

    public HeroStateFail(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Fail;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("StandBy", true);
    }
}
