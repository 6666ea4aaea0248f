/*
 * Simulates a height under constant acceleration with an Euler step that updates speed first and
 * then height. A positive speed moves the height up. When the height reaches or passes mfEndHigh,
 * it is snapped to mfEndHigh and the type decides what follows: stop, reflect, or rebound upward
 * with speed reduced by a fixed amount or a fraction until it falls to mfMinSpeed or below.
 * mbStarted is only cleared here; callers set it.
 */
using UnityEngine;

public class clTimerGravity 
{
    public enum TE_TYPE
    {
        eNoneBounce,           //无弹跳   若初速度小于0的情况可以实现上升再下降
        eBounceWithoutWaste,       //弹跳无消耗
        eBounceWithFixedWaste, //弹跳固定消耗
        eBounceWithRateWaste,  //弹跳比率消耗
    }

    public TE_TYPE meType;
    public float mfBeginHigh;
    public float mfEndHigh;
    public float mfCurHigh;

    public float mfInitSpeed;   
    public float mfCurSpeed;    
    public float mfAddSpeed;    
    public float mfMinSpeed;
    public float mfWaste;
    
    public bool mbStarted;
    public bool mbFinished;

    public clTimerGravity(float beginHigh, float endHigh, float initSpeed,float addspeed, 
        float waste, float minSpeed, TE_TYPE eType)
    {
        meType = eType;
        mfBeginHigh = beginHigh;
        mfEndHigh = endHigh;
        mfInitSpeed = initSpeed;
        mfAddSpeed = addspeed;
        mfMinSpeed = minSpeed;
        mfWaste = waste;

        reset();
    }

    public void reset()
    {
        mfCurHigh = mfBeginHigh;
        mfCurSpeed = mfInitSpeed;
        mbStarted = false;
        mbFinished = false;
    }


    /// <summary>
    /// For example, with height 10, end 0, initial speed 0, acceleration -10 and steps of 0.5:
    /// speed -5 gives height 7.5, speed -10 gives 2.5, and speed -15 gives -5, which triggers the
    /// ground case.
    /// </summary>
    public float run(float _fSecTime)
    {

        if (mbFinished)
        {
            return mfEndHigh;
        }
        mfCurSpeed += mfAddSpeed * _fSecTime;
        mfCurHigh += mfCurSpeed * _fSecTime;
        //判读是否到终点或者是否已经到地面
        if (mfCurHigh <= mfEndHigh)
        {
            if (meType == TE_TYPE.eNoneBounce)
            {
                mfCurHigh = mfEndHigh;
                mbFinished = true;
                return mfCurHigh;
            }
            else if(meType == TE_TYPE.eBounceWithoutWaste)
            {
                mfCurHigh = mfEndHigh;
                // Negating the falling speed sends it back up at the same magnitude, so the bounce
                // never ends on its own.
                mfCurSpeed = -mfCurSpeed;
                return mfCurHigh;
            }
            else if( meType == TE_TYPE.eBounceWithFixedWaste)
            {
                float speed = Mathf.Abs(mfCurSpeed);
                // With speed -15 and mfWaste 3, the rebound speed is +12. It is set positive
                // whatever the sign before the hit.
                speed -= mfWaste;
                mfCurHigh = mfEndHigh;
                if (speed <= mfMinSpeed)
                {
                    mbFinished = true;
                }
                mfCurSpeed = speed;
                return mfCurHigh;
            }
            else if (meType == TE_TYPE.eBounceWithRateWaste)
            {
                float speed = Mathf.Abs(mfCurSpeed);
                // Here mfWaste is a fraction: 0.2 turns an impact at 15 into a rebound at 12.
                speed *= (1 - mfWaste);
                mfCurHigh = mfEndHigh;
                if (speed <= mfMinSpeed)
                {
                    mbFinished = true;
                }
                mfCurSpeed = speed;
                return mfCurHigh;
            }
        }
        return mfCurHigh;
    }

    public bool isHaveFinished()
    {
        return mbFinished;
    }

    public bool isHaveStarted()
    {
        return mbStarted; 
    }
}
