/*
 * Attaches a Monster state machine to this object and steps it in FixedUpdate once the game has
 * started. Collisions map to outcomes: touching the hero kills it and fails the stage, side boards
 * stop the monster, and leaving the top board makes it fall.
 */
using UnityEngine;

public class MonColliderCheck : MonoBehaviour {

    public GameMain gamemain;
    public Monster monster;
    public float RunCheckRange;
    Vector3 originalPos;

    // Use this for initialization
    void Start()
    {
        gamemain = GameObject.Find("GameMain").GetComponent<GameMain>();
        monster = new Monster(gameObject, RunCheckRange);
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!Single<Global>.m_Instance.mGameMain.IsGameStart)
            return;
        monster.Update(Time.fixedDeltaTime);
        // A monster that falls to y -7 or lower is deactivated, which also stops its FixedUpdate
        // until Reset.
        if(transform.position.y<=-7)
        {
            gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "hero")
        {
            Single<Global>.m_Instance.mGameMain.Hero.ChangeState("dead");
            Single<StageManager>.m_Instance.FailGame();
        }
        if(col.gameObject.name == "board_l"|| col.gameObject.name == "board_r")
        {
            monster.ChangeState("nomind");
        }

    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.name == "board_t")
        {
            monster.ChangeState("air");
        }
    }

    public void Pause()
    {
        monster.Pause();
    }

    public void Resume()
    {
        monster.Resume();
    }

    public void Reset()
    {
        gameObject.SetActive(true);
        transform.position = originalPos;
        transform.rotation = Quaternion.identity;
        monster.RemoveRigidbody();
        monster.ChangeState("idle");
        // Idle is set again five frames later, so any state reached during those frames is
        // replaced by idle.
        CoroutineHelper.Instance.DelayRunByFrame(5, () => { monster.ChangeState("idle"); });
    }
}
