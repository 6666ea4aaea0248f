using UnityEngine;

public class HeroStateMaraMove : HeroStateBase
{
    public float moveSpeed;

    public HeroStateMaraMove(Hero _hero, HeroMachine _host)
    {
        m_Hero = _hero;
        m_Host = _host;
        m_StateType = StateType.MaraMove;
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
        //速度随声音大小，GetMarathonRunSpeed同时刷新速度条
        float rate = Single<Global>.m_Instance.mGameMain.GetMarathonRunSpeed();
        m_Hero.m_HeroModel.transform.Translate(Vector2.right * (moveSpeed * rate * pDeltaTime), Space.World);
    }
}
