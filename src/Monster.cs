/*
 * Wraps a monster's model, its Spine skeleton animation and a MonMachine holding four states
 * (idle, move, air and nomind), started in idle. States reach back through this class to play
 * animations, add or remove the Rigidbody2D and measure distance to the hero. The hero is looked
 * up from the global GameMain on first use.
 */
using UnityEngine;

public class Monster
{
    private Hero mHero;
    public Hero m_Hero
    {
        get
        {
            if (mHero == null)
            {
                mHero = Single<Global>.m_Instance.mGameMain.Hero;
            }
            return mHero;
        }
        set { mHero = value; }
    }

    public MonMachine m_Machine;
    public GameObject m_MonModel;
    public Spine.Unity.SkeletonAnimation m_Sk;
        
    /// <summary>
    /// The skeleton is bound before the machine enters idle, because idle's OnEnter plays an
    /// animation on it.
    /// </summary>
    public Monster(GameObject model, float runCheckRange)
    {
        m_MonModel = model;

        //MonMachine
        BindMonModel(m_MonModel);
        m_Machine = new MonMachine();
        m_Machine.Register("idle", new MonStateIdle(this, m_Machine, runCheckRange));
        m_Machine.Register("move", new MonStateMove(this, m_Machine));
        m_Machine.Register("air", new MonStateAir(this, m_Machine));
        m_Machine.Register("nomind", new MonStateNomind(this, m_Machine));

        m_Machine.ChangeState("idle");
    }

    private Rigidbody2D mRigidbody;
    public Rigidbody2D m_Rigidbody
    {
        get
        {
            if (mRigidbody == null)
            {
                mRigidbody = m_MonModel.GetComponent<Rigidbody2D>();
            }
            return mRigidbody;
        }
        set { mRigidbody = value; }
    }

    public void Pause()
    {
        m_Sk.timeScale = 0;
        RemoveRigidbody();
    }

    public void Resume()
    {
        m_Sk.timeScale = 1f;
        // Idle runs without a rigidbody, so only the other states get physics back after a pause.
        if (!IsState(MonStateBase.StateType.Idle))
        {
            AddRigidbody();
        }
    }

    public void RemoveRigidbody()
    {
        // This also clears the cached reference, so the getter looks the component up again.
        GameObject.Destroy(m_MonModel.GetComponent<Rigidbody2D>());
        m_Rigidbody = null;
    }

    public void AddRigidbody()
    {
        m_Rigidbody = m_MonModel.AddComponent<Rigidbody2D>();
        m_Rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public void BindMonModel(GameObject monModel)
    {
        m_MonModel = monModel;
        m_Sk = m_MonModel.GetComponent<Spine.Unity.SkeletonAnimation>();
    }

    public bool IsState(MonStateBase.StateType state)
    {
        MonStateBase _state = (MonStateBase)m_Machine.m_CurState;
        return _state.m_StateType == state;
    }

    /// <summary>
    /// 更改状态
    /// </summary>
    public void ChangeState(string stateName, params object[] pars)
    {
        m_Machine.ChangeState(stateName, pars);
    }

    /// <summary>
    /// 更换播放的动画
    /// </summary>
    public void ChangeAnimation(string animationName)
    {
        // Clearing all tracks first leaves only the new animation, looped on track 0.
        m_Sk.state.ClearTracks();
        m_Sk.state.SetAnimation(0, animationName, true);
    }

    public void Update(float _SecTime)
    {
        m_Machine.Update(_SecTime);
    }

    public bool CheckIsEnterRunRange(float range)
    {
        // Uses full 3D distance: a monster at (5,0,0) and a hero at (2,4,0) are 5 apart, which is
        // inside a range of 5.
        return (m_MonModel.transform.position - m_Hero.m_HeroModel.transform.position).magnitude <= range;
    }
}
