/*
 * Handles the hero's collisions in endless mode: each contact first ends the current jump for
 * MissionManager, landing on a Ground platform scores it once and reports its index, and leaving
 * any surface switches the hero to air unless it is in NoMind.
 */
using UnityEngine;

public class HeroColliderEndless : MonoBehaviour
{

    public GameMain gamemain;
    Hero hero;

    // Use this for initialization
    void Start()
    {
        gamemain = GameObject.Find("GameMain").GetComponent<GameMain>();
        hero = gamemain.Hero;
    }

    // Update is called once per frame
    void Update()
    {

    }



    void OnCollisionEnter2D(Collision2D col)
    {
        Single<MissionManager>.m_Instance.EndJump();
        string _layer = LayerMask.LayerToName(col.gameObject.layer);
        if (_layer == "Ground" ||(_layer == "EndlessFirst"))
		{
			hero.lastEnter=col.gameObject;
		}
        if (_layer == "Ground")
        {
            // The hero lands only when the platform's x minus the hero's local x is at most 0.44
            // times the platform's x plus 0.2785. For example, platform x 5 and hero x 3 give 2
            // against 2.4785, so the hero lands. Otherwise the state stays unchanged.
            if (col.gameObject.transform.localPosition.x- transform.localPosition.x<=col.gameObject.transform.localPosition.x*0.44f+0.2785f)
            {
                hero.ChangeState("idle");
                EndlessGround _ground=col.gameObject.GetComponent<EndlessGround>();
                if(!_ground.isHaveCalculate)
                {
                    Single<StageManager>.m_Instance.AddScore();
                    _ground.isHaveCalculate=true;
                    Single<MissionManager>.m_Instance.OnColliderGround(_ground.index);
                }
            }

                return;
        }
        if (_layer == "Water" || (_layer == "EndlessFirst"))
        {
            hero.ChangeState("idle");
            return;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        Debug.Log(col.gameObject.name);
        if (hero == null)
        {
            hero = gamemain.Hero;
        }
        string _layer = LayerMask.LayerToName(col.gameObject.layer);
		if(_layer=="Ground"||(_layer=="EndlessFirst"))
		{
			hero.lastExit=col.gameObject;
		}
        if (hero.IsState(HeroStateBase.StateType.NoMind))
            return;
        hero.ChangeState("air");
    }
}
