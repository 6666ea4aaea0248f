/*
 * Overrides no FsmState method, so entry and per-frame updates keep the base behaviour.
 */
using UnityEngine;

/// <summary>
/// 撞到平台侧面或底面，失去控制，不前进，重力保持原样，等待碰撞消息
/// </summary>
public class HeroStateNomind : HeroStateBase
{

    public HeroStateNomind(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.NoMind;
    }
}
