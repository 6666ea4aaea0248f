/*
 * Hurdle airborne state: enters like the air state, but each frame moves right at StageManager's
 * hurdleSpeed with no forward-movement check.
 */
using UnityEngine;

public class HeroStateHurdleAir : HeroStateBase
{

    public HeroStateHurdleAir(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleAir;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.LeaveGround();
        m_Hero.ChangeAnimation("jump", false);
    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (Single<StageManager>.m_Instance.hurdleSpeed * pDeltaTime), Space.World);
    }
}
