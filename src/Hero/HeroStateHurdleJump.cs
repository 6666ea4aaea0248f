/*
 * Jump that hands over to the state named hurdleAir instead of air.
 */
using UnityEngine;

public class HeroStateHurdleJump : HeroStateJump
{
    public HeroStateHurdleJump(Hero _hero, HeroMachine _host) : base(_hero, _host)
    {
        m_StateType = StateType.HurdleJump;
        airStateName = "hurdleAir";
    }
}
