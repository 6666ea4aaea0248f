/*
 * Base for the hero states: holds the hero, the host machine and a StateType tag that each shown
 * subclass constructor sets.
 */
using UnityEngine;

public class HeroStateBase : FsmState
{
    public enum StateType
    {
        Idle = 1,
        Move = 2,
        Jump = 3,
        Air = 4,
        NoMind = 5,
        Dead = 6,
        Win = 7,
        HurdleMove = 8,
        HurdleJump = 9,
        HurdleAir = 10,
        MaraMove = 11,
        Fail = 12
    }

    public StateType m_StateType;
    public Hero m_Hero;
    public HeroMachine m_Host;

    public HeroStateBase()
    {
    }
}
