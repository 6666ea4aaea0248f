/*
 * Each Update moves the camera m_FollowRate of the way toward the target's position plus the
 * offset. Only the x of that aim is clamped to the view boards.
 */
using UnityEngine;

/// <summary>
/// 2D跟随摄像机：摄像机向目标加偏移的位置靠近，x限制在关卡视野边界内
/// </summary>
public class FollowCamera2D
{
    public GameObject m_Camera;
    public GameObject m_Target;
    public Vector3 m_Offset;

    public float m_LeftBoard;       //摄像机x的最小值
    public float m_RightBoard;      //摄像机x的最大值
    public float m_FollowRate;      //每次更新靠近的比例，1为紧跟

    public FollowCamera2D(GameObject camera, GameObject target, Vector3 offset, float leftBoard, float rightBoard, float followRate)
    {
        m_Camera = camera;
        m_Target = target;
        m_Offset = offset;
        m_LeftBoard = leftBoard;
        m_RightBoard = rightBoard;
        m_FollowRate = followRate;
    }

    public void SetViewBoard(float left, float right)
    {
        m_LeftBoard = left;
        m_RightBoard = right;
    }

    public void Update()
    {
        Vector3 aimPos = m_Target.transform.position + m_Offset;
        // With boards 0 and 20, a target x of 25 aims the camera at 20, but y still follows
        // freely.
        aimPos.x = Mathf.Clamp(aimPos.x, m_LeftBoard, m_RightBoard);
        // At rate 0.5 with the camera at x 0 and the aim at 10, the camera goes to 5 and then 7.5,
        // so it slows as it nears the aim.
        m_Camera.transform.position = Vector3.Lerp(m_Camera.transform.position, aimPos, m_FollowRate);
    }
}
