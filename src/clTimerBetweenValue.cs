/*
 * Interpolates linearly between two floats or two Vector3s over a set duration, advanced by
 * passing elapsed seconds to a run method each frame. A non-looping run clamps at the end, sets
 * mbIsFinished and counts completions in miFinished. A looping run wraps its time and flips
 * direction on each pass, which gives a ping-pong. No method here sets mbIsStarted to true:
 * callers set it as their own "running" flag and check it before calling run.
 */
using UnityEngine;

public class clTimerBetweenValue
{
    /// <summary>
    /// meType records which constructor was used. The run methods don't read it, so the caller must
    /// choose the fRun or vRun family to match.
    /// </summary>
    public enum TE_TBV_TYPE
    {
        eFloat,
        eVector,
    }

    TE_TBV_TYPE meType;
    /// <summary>
    /// Elapsed time within the current pass, kept between 0 and mfAllTime after each run call.
    /// </summary>
    public float mfCurTime;
    float mfAllTime;

    public float mfBeginValue;
    public float mfEndValue;

    public Vector3 mvBeginValue;
    public Vector3 mvEndValue;
    public bool mbIsFinished;
    public bool mbIsStarted;
    /// <summary>
    /// Goes up by one each time a non-looping run reaches its end. reset sets it back to zero.
    /// </summary>
    public int miFinished;
    public bool mbIsLoop;
    /// <summary>
    /// Starts true. In loop mode it flips every time a full duration is used up, and false mirrors
    /// the rate as 1 - rate.
    /// </summary>
    public bool mbIsForward;

    public clTimerBetweenValue(float _fAllTime, float _fBeginValue, float _fEndValue, bool _bLoop = false)
    {
        meType = TE_TBV_TYPE.eFloat;
        mfCurTime = 0;
        mfAllTime = _fAllTime;
        mfBeginValue = _fBeginValue;
        mfEndValue = _fEndValue;
        mbIsFinished = false;
        mbIsStarted = false;
        mbIsLoop = _bLoop;
        mbIsForward = true;
    }

    public clTimerBetweenValue(float _fAllTime, Vector3 _vBeginValue, Vector3 _vEndValue, bool _bLoop = false)
    {
        meType = TE_TBV_TYPE.eVector;
        mfCurTime = 0;
        mfAllTime = _fAllTime;
        mvBeginValue = _vBeginValue;
        mvEndValue = _vEndValue;
        mbIsFinished = false;
        mbIsStarted = false;
        mbIsLoop = _bLoop;
        mbIsForward = true;
    }

    /// <summary>
    /// Clears progress and flags only; the endpoints and duration stay as they were.
    /// </summary>
    public void reset()
    {
        mfCurTime = 0;
        mbIsFinished = false;
        mbIsStarted = false;
        miFinished = 0;
        mbIsForward = true;
    }

    /// <summary>
    /// For example, with a duration of 0.5 from 0 to 1, steps of 0.2 return 0.4, then 0.8, then
    /// clamp to 1 with mbIsFinished set. Looping instead, a time of 0.6 wraps to 0.1 and flips
    /// backward, so the rate is 0.2 mirrored to 0.8.
    /// </summary>
    public float fRun(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return mfEndValue;
        }

        mfCurTime += _fSecTime;

        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                // One large step can span several passes. Each whole duration removed flips
                // direction once: 1.2s over 0.5s flips twice and leaves 0.2s going forward.
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }

        float fRate = mfCurTime / mfAllTime;

        if (!mbIsForward)
        {
            fRate = 1 - fRate;
        }

        float fReturnValue = mfBeginValue + (mfEndValue - mfBeginValue) * fRate;
        return fReturnValue;
    }

    /// <summary>
    /// Uses the same timing as fRun but inverts the rate, so the value moves from mfEndValue toward
    /// mfBeginValue and rests at mfBeginValue once finished.
    /// </summary>
    public float fRunReverse(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return mfBeginValue;
        }

        mfCurTime += _fSecTime;

        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        float fRate = mfCurTime/mfAllTime;
        fRate = 1 - fRate;

        if (!mbIsForward)
        {
            fRate = 1 - fRate;
        }

        float fReturnValue = mfBeginValue + (mfEndValue - mfBeginValue) * fRate;
        return fReturnValue;
    }

    /// <summary>
    /// Vector3 form of fRun with identical timing, looping and finishing rules.
    /// </summary>
    public Vector3 vRun(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return mvEndValue;
        }

        mfCurTime += _fSecTime; 

        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        float fRate = mfCurTime / mfAllTime;

        if (!mbIsForward)
        {
            fRate = 1 - fRate;
        }

        Vector3 vReturnValue = mvBeginValue + (mvEndValue - mvBeginValue) * fRate;
        return vReturnValue;
    }

    /// <summary>
    /// Vector3 form of fRunReverse; it rests at mvBeginValue once finished.
    /// </summary>
    public Vector3 vRunReverse(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return mvBeginValue;
        }

        mfCurTime += _fSecTime;

        if (mfCurTime >= mfAllTime)
        {
            if (mbIsLoop)
            {
                while (true)
                {
                    if (mfCurTime >= mfAllTime)
                    {
                        mfCurTime -= mfAllTime;
                        mbIsForward = !mbIsForward;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                mfCurTime = mfAllTime;
                mbIsFinished = true;
                miFinished++;
            }
        }
        float fRate = mfCurTime / mfAllTime;
        fRate = 1 - fRate;

        if (!mbIsForward)
        {
            fRate = 1 - fRate;
        }

        Vector3 vReturnValue = mvBeginValue + (mvEndValue - mvBeginValue) * fRate;
        return vReturnValue;
    }

    public bool isFinished()
    {
        return mbIsFinished;
    }

    public bool isHaveStart()
    {
        return mbIsStarted;
    }

    /// <summary>
    /// Returns the raw fraction of the current pass, clamped to 1. Unlike the run methods, it
    /// ignores direction, so a caller can put it through its own easing.
    /// </summary>
    public float getRate()
    {
        if (mbIsFinished)
            return 1;
        float ret = mfCurTime / mfAllTime;
        if (ret > 1)
            ret = 1;
        return ret;
    }

    /// <summary>
    /// Changes only the duration. mfCurTime is kept, so the next run call measures progress against
    /// the new length.
    /// </summary>
    public void resetTime(float time)
    {
        mfAllTime = time;
    }

    public void resetVector(Vector3 begin, Vector3 end)
    {
        mvBeginValue = begin;
        mvEndValue = end;
        reset();
    }

    /// <summary>
    /// Calls reset, which clears mbIsStarted. Callers therefore set mbIsStarted after this call,
    /// not before.
    /// </summary>
    public void resetFloat(float begin, float end)
    {
        mfBeginValue = begin;
        mfEndValue = end;
        reset();
    }

    /// <summary>
    /// Maps any rate linearly with no clamping: from 0 to 1080, a rate of 0.5 gives 540, and a rate
    /// above 1 overshoots the end.
    /// </summary>
    public float fGetValueByRate(float rate)
    {
        return mfBeginValue + (mfEndValue - mfBeginValue) * rate;

    }
}
