/*
 * Hurdle running state: loops the run animation and, each frame, re-grounds the hero and moves it
 * right at StageManager's shared hurdleSpeed times frame time.
 */
using UnityEngine;

public class HeroStateHurdleMove : HeroStateBase
{

    public HeroStateHurdleMove(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleMove;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("run", true);
    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.StandOnGround();
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (Single<StageManager>.m_Instance.hurdleSpeed * pDeltaTime), Space.World);
    }
}
