/*
 * Airborne state: entry marks the hero off the ground and plays the jump animation once, then each
 * frame drifts the model right, but only while GameMain allows forward movement.
 */
using UnityEngine;

public class HeroStateAir : HeroStateBase
{
    public float moveSpeed;

    public HeroStateAir(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Air;
        moveSpeed = 3.5f;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.LeaveGround();
        m_Hero.ChangeAnimation("jump", false);
    }

    public override void Update(float pDeltaTime)
    {
        if (Single<Global>.m_Instance.mGameMain.JudgeIsCouldForwardMove())
        {
            // World space, so the model's rotation never changes the direction; at 3.5 per second
            // a 0.02 s frame moves 0.07 units.
            m_Hero.m_HeroModel.transform.Translate(Vector2.right * (moveSpeed * pDeltaTime), Space.World);
        }
    }
}
