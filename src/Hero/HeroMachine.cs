/*
 * State machine hosting the hero states; Init adds no setup.
 */
using UnityEngine;

public class HeroMachine : FsmMachine
{

    public HeroMachine()
    {
    }

    public override void Init()
    {
    }
}
