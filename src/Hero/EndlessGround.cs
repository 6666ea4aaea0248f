/*
 * Each Reset, including the one from Awake, clears the scored flag and takes the next order number
 * from the shared MissionManager.mEndLessGroundIndex.
 */
using UnityEngine;

/// <summary>
/// 无尽模式的平台：index为平台出现的顺序号（MissionManager.mEndLessGroundIndex），isHaveCalculate表示已计过分
/// </summary>
public class EndlessGround : MonoBehaviour
{
    public bool isHaveCalculate;
    public int index;

    void Awake()
    {
        Reset();
    }

    public void Reset()
    {
        isHaveCalculate = false;
        index = MissionManager.mEndLessGroundIndex;
        MissionManager.mEndLessGroundIndex++;
    }
}
