using UnityEngine;

public class HeroStateHurdleJump : HeroStateBase
{
    public float minJumpSpeed;
    public float maxJumpSpeed;

    public HeroStateHurdleJump(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.HurdleJump;
        minJumpSpeed = 4.43f;
        maxJumpSpeed = 7.7889442f;
    }

    public override void OnEnter(params object[] pParas)
    {
        float rate = (float)pParas[0];
        m_Hero.LeaveGround();
        if (m_Hero.m_Rigidbody != null)
        {
            m_Hero.m_Rigidbody.velocity = new Vector2(0, Mathf.Lerp(minJumpSpeed, maxJumpSpeed, rate));
        }
        m_Hero.ChangeState("hurdleAir");
    }
}
