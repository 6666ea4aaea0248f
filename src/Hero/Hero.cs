/*
 * Ties the hero object to a state machine. The constructor binds the skeleton, registers twelve
 * named states and enters idle. ChangeState and Update forward to that machine. StandOnGround and
 * LeaveGround turn the rigidbody's gravity off and on. Relive puts the hero back at the birth
 * point, or where it last landed, with no rotation and no velocity.
 */
using UnityEngine;

public class Hero
{
    public HeroMachine m_Machine;
    public GameObject m_HeroModel;
    public Spine.Unity.SkeletonAnimation m_Sk;

    //站在上面的移动平台
    public MoveGround land;
    //最后离开的地面
    public GameObject lastExit;

    private GameObject mLastEnter;
    private Vector3 mLastEnterPos;
    //最后落上的地面，同时记下落地时英雄的位置，复活时回到这里
    public GameObject lastEnter
    {
        get { return mLastEnter; }
        set
        {
            mLastEnter = value;
            // The hero's position is stored whenever this is set, even to null, so it always
            // matches the latest landing.
            mLastEnterPos = m_HeroModel.transform.position;
        }
    }

    public Hero(GameObject model)
    {
        m_HeroModel = model;

        //HeroMachine
        BindHeroModel(m_HeroModel);
        m_Machine = new HeroMachine();
        m_Machine.Register("idle", new HeroStateIdle(this, m_Machine));
        m_Machine.Register("move", new HeroStateMove(this, m_Machine));
        m_Machine.Register("jump", new HeroStateJump(this, m_Machine));
        m_Machine.Register("air", new HeroStateAir(this, m_Machine));
        m_Machine.Register("nomind", new HeroStateNomind(this, m_Machine));
        m_Machine.Register("dead", new HeroStateDead(this, m_Machine));
        m_Machine.Register("win", new HeroStateWin(this, m_Machine));
        m_Machine.Register("hurdleMove", new HeroStateHurdleMove(this, m_Machine));
        m_Machine.Register("hurdleJump", new HeroStateHurdleJump(this, m_Machine));
        m_Machine.Register("hurdleAir", new HeroStateHurdleAir(this, m_Machine));
        m_Machine.Register("maraMove", new HeroStateMaraMove(this, m_Machine));
        m_Machine.Register("fail", new HeroStateFail(this, m_Machine));

        // Register only stores and initialises states; this call is the first OnEnter.
        m_Machine.ChangeState("idle");
    }

    private Rigidbody2D mRigidbody;
    public Rigidbody2D m_Rigidbody
    {
        get
        {
            // This is fetched lazily and kept once found. While the model has no Rigidbody2D,
            // every read searches again and returns null, which the ground and relive methods
            // check for.
            if (mRigidbody == null)
            {
                mRigidbody = m_HeroModel.GetComponent<Rigidbody2D>();
            }
            return mRigidbody;
        }
        set { mRigidbody = value; }
    }

    public void BindHeroModel(GameObject heroModel)
    {
        m_HeroModel = heroModel;
        m_Sk = m_HeroModel.GetComponent<Spine.Unity.SkeletonAnimation>();
    }

    public bool IsState(HeroStateBase.StateType state)
    {
        // The current state is cast to HeroStateBase to read its type tag.
        HeroStateBase _state = (HeroStateBase)m_Machine.m_CurState;
        return _state.m_StateType == state;
    }

    /// <summary>
    /// 更改状态
    /// </summary>
    public void ChangeState(string stateName, params object[] pars)
    {
        // The params array is passed on whole, so the state's OnEnter gets the same values.
        m_Machine.ChangeState(stateName, pars);
    }

    /// <summary>
    /// 更换播放的动画
    /// </summary>
    public void ChangeAnimation(string animationName, bool loop)
    {
        // Old tracks are cleared first, so the new animation starts cleanly on track 0.
        m_Sk.state.ClearTracks();
        m_Sk.state.SetAnimation(0, animationName, loop);
    }

    /// <summary>
    /// 站在地面上：关掉重力，竖直速度清零，保持高度
    /// </summary>
    public void StandOnGround()
    {
        if (m_Rigidbody == null)
        {
            return;
        }
        // With gravity off and vertical speed zeroed, the hero keeps its height while its
        // horizontal speed is kept.
        m_Rigidbody.gravityScale = 0;
        m_Rigidbody.velocity = new Vector2(m_Rigidbody.velocity.x, 0);
    }

    /// <summary>
    /// 离开地面：恢复重力
    /// </summary>
    public void LeaveGround()
    {
        if (m_Rigidbody == null)
        {
            return;
        }
        m_Rigidbody.gravityScale = 1;
    }

    public void Update(float _SecTime)
    {
        m_Machine.Update(_SecTime);
    }

    /// <summary>
    /// 复活：回到出生点，或回到最后落地的位置
    /// </summary>
    public void Relive(bool isBackToBorn)
    {
        // With no recorded landing, the hero goes back to the birth point even when isBackToBorn
        // is false.
        if (isBackToBorn || lastEnter == null)
        {
            // In stage mode the world position comes from GameMain.originalPos. In other modes
            // StageManager.HeroDefaultPos is set as a local position under the hero's parent.
            if (Single<StageManager>.m_Instance.mCurModeType == StageManager.ModeType.StageMode)
            {
                m_HeroModel.transform.position = Single<Global>.m_Instance.mGameMain.originalPos;
            }
            else
            {
                m_HeroModel.transform.localPosition = Single<StageManager>.m_Instance.HeroDefaultPos;
            }
        }
        else
        {
            m_HeroModel.transform.position = mLastEnterPos;
        }
        // Rotation and velocity are cleared, so the revived hero does not keep the spin or speed
        // it had at death.
        m_HeroModel.transform.rotation = Quaternion.identity;

        if (m_Rigidbody != null)
        {
            m_Rigidbody.velocity = Vector2.zero;
        }
    }

    public void ResetLastMemory()
    {
        // Setting lastEnter to null through the property also records the current position, which
        // Relive then ignores.
        lastEnter = null;
        lastExit = null;
        land = null;
    }
}
