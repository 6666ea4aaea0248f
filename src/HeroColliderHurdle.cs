/*
 * Drives the hero in hurdle mode: touching Trap kills it and calls ForeverModeFail, touching
 * Ground switches to hurdleMove, and leaving any collider switches to hurdleAir; a dead hero
 * ignores all of these.
 */
using UnityEngine;

public class HeroColliderHurdle : MonoBehaviour {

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
        if (hero.IsState(HeroStateBase.StateType.Dead))
            return;
        string _layer = LayerMask.LayerToName(col.gameObject.layer);
        if (_layer == "Trap")
        {
            hero.ChangeState("dead");
            Single<StageManager>.m_Instance.ForeverModeFail();
            return;
        }
		if (_layer == "Ground")
		{
			hero.ChangeState("hurdleMove");
			return;
		}
     }

    void OnCollisionExit2D(Collision2D col)
    {
        if (hero == null)
        {
            hero = gamemain.Hero;
        }
        if (hero.IsState(HeroStateBase.StateType.Dead))
            return;
		// This runs for every collider left, whatever its layer, so stepping off any object puts
		// the hero in the air.
		hero.ChangeState("hurdleAir");
    }
}
