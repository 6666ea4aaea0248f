/*
 * Turns the hero's 2D collisions into hero states and stage results, keyed by the other object's
 * layer name. Trap and Fan kill the hero and fail the stage, End wins and finishes it, and Ground
 * and Upside switch to idle or nomind. Leaving most surfaces puts the hero in the air. The hero
 * comes from the GameMain object found at Start and is fetched again if still null, and contacts
 * with board_t are recorded on it as last entered and exited.
 */
using UnityEngine;

public class HeroColliderCheck : MonoBehaviour {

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
        if (hero == null)
        {
            hero = gamemain.Hero;
        }
		// Once dead or winning, later contacts change nothing, so a trap touched after the goal
		// cannot change the result.
		if (hero.IsState(HeroStateBase.StateType.Dead)||hero.IsState(HeroStateBase.StateType.Win))
			return;

        string _layer = LayerMask.LayerToName(col.gameObject.layer);
		if(_layer=="Ground"&&col.gameObject.name=="board_t")
		{
			hero.lastEnter=col.gameObject;
		}
        if (_layer == "Trap")
        {
            hero.ChangeState("dead");
            Single<StageManager>.m_Instance.FailGame();
            return;
        }
        if (_layer == "End")
        {
            hero.ChangeState("win");
            Single<UGUIManager>.m_Instance.LockUI("UGUI_GameRun");
            Single<StageManager>.m_Instance.FinishGame();
            return;
        }
		if (hero.IsState(HeroStateBase.StateType.NoMind)&&hero.IsState(HeroStateBase.StateType.Idle))
			return;
		
		if (_layer == "Ground")
		{
			hero.ChangeState("idle");
		}
		else if (_layer == "Upside")
		{
			hero.ChangeState("nomind");
		}
        else if (_layer == "Fan")
        {
            hero.ChangeState("dead");
            Single<StageManager>.m_Instance.FailGame();
        }
     }

    void OnCollisionExit2D(Collision2D col)
    {
        if (hero == null)
        {
            hero = gamemain.Hero;
        }
        string _layer = LayerMask.LayerToName(col.gameObject.layer);
		if(_layer=="Ground"&&col.gameObject.name=="board_t")
		{
			hero.lastExit=col.gameObject;
		}

        if (_layer == "MaraGround")
            return;

		// Leaving Upside sets air before the NoMind and Win guard below, so it also applies in
		// those states.
		if (_layer == "Upside")
		{
			Debug.Log("air1");
			hero.ChangeState("air");
			return;
		}
		
		if (hero.IsState(HeroStateBase.StateType.NoMind)||hero.IsState(HeroStateBase.StateType.Win))
			return;
		hero.ChangeState("air");
		Debug.Log("air2");
    }
}
