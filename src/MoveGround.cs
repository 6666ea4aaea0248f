/*
 * Moves a platform along positions produced by clTimerBetweenValue between beginPos and endPos,
 * and carries the hero on it. A hero landing on top, within 1.026 of the platform horizontally and
 * not below it, becomes idle, loses its rigidbody and is parented to the platform; any other hero
 * contact sets nomind. The carry ends, restoring air state, transform and rigidbody, when the
 * hero's collision exits or LeaveBoard finds the hero 1.026 or more away.
 */
using UnityEngine;

public class MoveGround : MonoBehaviour {

    clTimerBetweenValue posLerp;
    public Vector3 beginPos;
    public Vector3 endPos;
    public float costTime;
    public int moveGroundCooler;
    public bool isHaveLoadHero;
	// Use this for initialization
	void Start () {
        moveGroundCooler = 0;
        posLerp = new clTimerBetweenValue(costTime,beginPos,endPos,true);
        transform.position = beginPos;
	}
	
	// Update is called once per frame
	void Update () {
        // While moveGroundCooler is above zero, it drops by one per frame and hero landings are
        // ignored.
        if (moveGroundCooler > 0)
            moveGroundCooler--; 
	
        transform.position = posLerp.vRun(Time.deltaTime);

        LeaveBoard();
	}

    void LeaveBoard()
    {
        if (isHaveLoadHero)
        {
            // The Vector2 cast drops z, so only the in-plane distance to the hero decides the
            // release.
            if (((Vector2)(Single<Global>.m_Instance.mGameMain.HeroObj.transform.position - transform.position)).magnitude >= 1.026f)
            {
        		isHaveLoadHero = false;
        		Single<Global>.m_Instance.mGameMain.Hero.ChangeState("air");
                Single<Global>.m_Instance.mGameMain.ResetHeroTransform();
                Single<Global>.m_Instance.mGameMain.AddRigid();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (moveGroundCooler > 0)
        {
            return;
        }
        string _name =col.gameObject.name;
        if (_name == "hero")
        {
			if (Single<Global>.m_Instance.mGameMain.Hero.IsState(HeroStateBase.StateType.Dead))
				return;
            // Side hits are rejected first: with the platform at x 0 and the hero at x 1.1, the
            // gap of 1.1 reaches 1.026, so the hero gets nomind instead of landing.
            if (Mathf.Abs((Single<Global>.m_Instance.mGameMain.HeroObj.transform.position - transform.position).x) >= 1.026f)
            {
				Single<Global>.m_Instance.mGameMain.Hero.ChangeState("nomind");
			}
            else if (Single<Global>.m_Instance.mGameMain.Hero.m_HeroModel.transform.position.y < transform.position.y)
			{
				Single<Global>.m_Instance.mGameMain.Hero.ChangeState("nomind");
			}
			else
			{
				Single<Global>.m_Instance.mGameMain.Hero.land=this;
				isHaveLoadHero=true;
				Single<Global>.m_Instance.mGameMain.Hero.ChangeState("idle");
				Single<Global>.m_Instance.mGameMain.RemoveRigid();
				Single<Global>.m_Instance.mGameMain.Hero.m_HeroModel.transform.SetParent(transform);
			}
        }
    }
	void OnCollisionExit2D(Collision2D col)
	{
		string _name =col.gameObject.name;
		if (_name == "hero")
		{
			if (Single<Global>.m_Instance.mGameMain.Hero.IsState(HeroStateBase.StateType.Dead))
				return;
			isHaveLoadHero=false;
			Single<Global>.m_Instance.mGameMain.Hero.ChangeState("air");
            Single<Global>.m_Instance.mGameMain.ResetHeroTransform();
			Single<Global>.m_Instance.mGameMain.AddRigid();
		}
	}

    public void Reset()
    {
        posLerp.reset();
        transform.position = beginPos;
        isHaveLoadHero = false;
    }
    
}
