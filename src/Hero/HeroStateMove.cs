/*
 * Running state: loops the run animation, and each frame re-grounds the hero and moves it right by
 * moveSpeed times GetSpeedRate times frame time.
 */
using UnityEngine;

public class HeroStateMove : HeroStateBase
{
    public float moveSpeed;

    public HeroStateMove(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Move;
        moveSpeed = 3.5f;
    }

    public override void OnEnter(params object[] pParas)
    {
        m_Hero.StandOnGround();
        m_Hero.ChangeAnimation("run", true);
    }

    public override void Update(float pDeltaTime)
    {
        m_Hero.StandOnGround();
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (moveSpeed * GetSpeedRate() * pDeltaTime), Space.World);
    }

    /// <summary>
    /// Speed factor that subclasses override; 1 keeps the plain 3.5 units per second.
    /// </summary>
    public virtual float GetSpeedRate()
    {
        return 1f;
    }
}
