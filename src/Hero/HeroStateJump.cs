/*
 * Jump launch: entry sets the rigidbody's upward speed from a strength and switches straight to
 * the air state named by airStateName.
 */
using UnityEngine;

public class HeroStateJump : HeroStateBase
{
    public float minJumpSpeed;
    public float maxJumpSpeed;
    public string airStateName;

    public HeroStateJump(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.Jump;
        minJumpSpeed = 4.43f;           //小跳，约1个单位高
        maxJumpSpeed = 7.7889442f;      //满跳，与无尽模式平台计算一致
        airStateName = "air";
    }

    public override void OnEnter(params object[] pParas)
    {
        float rate = (float)pParas[0];
        m_Hero.LeaveGround();
        if (m_Hero.m_Rigidbody != null)
        {
            // Horizontal velocity is zeroed; Lerp clamps rate to 0..1, so 0.5 gives about 6.109
            // upward.
            m_Hero.m_Rigidbody.velocity = new Vector2(0, Mathf.Lerp(minJumpSpeed, maxJumpSpeed, rate));
        }
        m_Hero.ChangeState(airStateName);
    }
}
