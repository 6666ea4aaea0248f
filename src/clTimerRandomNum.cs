/*
 * Rolls a single digit from 0 to 9 forward through miJumpNum steps so that it lands on miFinalNum
 * after the set time. The count wraps modulo 10, and run returns the exact final digit once the
 * time is used up.
 */
using UnityEngine;

public class clTimerRandomNum 
{
    int miFinalNum;
    int miJumpNum;
    int miBeginNum;
    float mfCurTime;
    float mfAllTime;
    public bool mbIsFinished;
    public bool mbIsStart;

    public clTimerRandomNum(float _fTime, int _iFinalNum, int _iJumpNum)
    {
      
        mfAllTime = _fTime;
        mfCurTime = 0;
        miFinalNum = _iFinalNum;
        miJumpNum = _iJumpNum;
        mbIsFinished = false;
        mbIsStart = false;
        miBeginNum = miFinalNum - miJumpNum;
        // Raises the start by 10 until it is not negative, so the modulo in run stays
        // non-negative. Final 3 with a jump of 15 starts at 8; halfway gives (8 + 7) % 10 = 5.
        while(miBeginNum < 0)
        {
            miBeginNum = miBeginNum + 10;
        }
    }

    public int run(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return miFinalNum;
        }

        mfCurTime += _fSecTime;

        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return miFinalNum;
        }

        float fRate  = mfCurTime / mfAllTime;

        int iReturnValue = miBeginNum + (int)(miJumpNum * fRate);
        iReturnValue = iReturnValue % 10;
        return iReturnValue;
    }

    public void reset()
    {
        mfCurTime = 0;
        mbIsFinished = false;
        mbIsStart = false;
    }
}
