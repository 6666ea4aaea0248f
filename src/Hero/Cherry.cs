/*
 * Endless-mode cherry. SetMoveRange shows it and starts moving it between where it stands and 0.1
 * units higher. When an object named "hero" touches it, by trigger or by collision, it adds one
 * cherry to the player data and the mission count, plays a sound, refreshes the run UI and hides.
 */
using UnityEngine;

/// <summary>
/// 无尽模式的樱桃：出现后上下浮动，英雄碰到后计数并隐藏
/// </summary>
public class Cherry : MonoBehaviour
{
    clTimerBetweenValue posLerp;

    void Update()
    {
        if (posLerp != null)
        {
            transform.localPosition = posLerp.vRun(Time.deltaTime);
        }
    }

    public void SetMoveRange()
    {
        gameObject.SetActive(true);
        // The range is taken from the local position at the time of the call, so it ends 0.1 above
        // wherever the cherry is then.
        posLerp = new clTimerBetweenValue(1f, transform.localPosition, transform.localPosition + new Vector3(0, 0.1f, 0), true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "hero")
        {
            Eat();
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "hero")
        {
            Eat();
        }
    }

    void Eat()
    {
        Single<Global>.m_Instance.mPlayerData.AddCherryNum(1);
        Single<MissionManager>.m_Instance.mMissionSubmit.mGetCherry++;
        Single<AudioManager>.m_Instance.AddSound("eating_fruit");
        // The run UI is fetched by name on every eat, so the count and animation always go to the
        // current instance.
        UGUI_GameRun gr = Single<UGUIManager>.m_Instance.GetUI<UGUI_GameRun>("UGUI_GameRun");
        gr.UpdateCherryNum();
        gr.PlayCherryAni();
        Hide();
    }
}
