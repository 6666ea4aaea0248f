using UnityEngine;

/// <summary>
/// 风扇：游戏进行时转动，碰到英雄致死（由HeroColliderCheck的Fan层处理）
/// </summary>
public class Fan : MonoBehaviour
{
    public float rotateSpeed = 360f;
    Vector3 originalPos;
    Quaternion originalRot;

    void Start()
    {
        originalPos = transform.position;
        originalRot = transform.rotation;
    }

    void FixedUpdate()
    {
        // The fan stands still until the game starts.
        if (!Single<Global>.m_Instance.mGameMain.IsGameStart)
            return;
        // A negative z turn is clockwise, so at 360 the fan makes one turn per second.
        transform.Rotate(0, 0, -rotateSpeed * Time.fixedDeltaTime);
    }

    /// <summary>
    /// This puts back the pose recorded in Start and shows the fan again.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);
        transform.position = originalPos;
        transform.rotation = originalRot;
    }
}
