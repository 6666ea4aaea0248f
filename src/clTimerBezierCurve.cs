/*
 * Moves a point along a cubic Bezier curve from mvBeginPoint to mvEndPoint, shaped by two control
 * points, over a fixed time. run advances the elapsed time and evaluates the Bernstein form.
 * runReverse uses the same timing with the weights swapped, so it travels from end to begin.
 * mbIsStarted is only cleared here; callers set it.
 */
using UnityEngine;

public class clTimerBezierCurve
{
    public Vector3 mvBeginPoint;
    public Vector3 mvPathPoint1;
    public Vector3 mvPathPoint2;
    public Vector3 mvEndPoint;

    float mfCurTime;
    float mfAllTime;

    public bool mbIsStarted;
    public bool mbIsFinished;
    
    public clTimerBezierCurve(float _fTime, Vector3 _vBeginPoint,
        Vector3 _vPathPoint1, Vector3 _vPathPoint2, Vector3 _vEndPoint)
    {
        mvBeginPoint = _vBeginPoint;
        mvPathPoint1 = _vPathPoint1;
        mvPathPoint2 = _vPathPoint2;
        mvEndPoint = _vEndPoint;
        mbIsStarted = false;
        mbIsFinished = false;     
        mfCurTime = 0;
        mfAllTime = _fTime;

    }

    public void reset()
    {

        mbIsStarted = false;
        mbIsFinished = false;   
        mfCurTime = 0;
    }

    public Vector3 run(float _fSecTime)
    {
        if(mbIsFinished)
        {
            return mvEndPoint;
        }

        mfCurTime += _fSecTime;
        // Reaching the full time returns the exact endpoint rather than a value evaluated at t =
        // 1.
        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return mvEndPoint;
        }

        // At t = 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125, and they always sum to 1.
        float t = mfCurTime/mfAllTime;   
        float u = 1 - t;
        Vector3 vReturnPoint = Mathf.Pow(u, 3) * mvBeginPoint +
            3 * Mathf.Pow(u, 2) * t * mvPathPoint1 + 
            3 * Mathf.Pow(t, 2) * u * mvPathPoint2 +
            Mathf.Pow(t, 3) * mvEndPoint ;
        return vReturnPoint;     
    }
    public Vector3 runReverse(float _fSecTime)
    {
        if (mbIsFinished)
        {
            return mvBeginPoint;
        }
        mfCurTime += _fSecTime;
        if (mfCurTime >= mfAllTime)
        {
            mfCurTime = mfAllTime;
            mbIsFinished = true;
            return mvBeginPoint;
        }
        float t = mfCurTime / mfAllTime;
        float u = 1 - t;
        // The begin and end weights trade places, so t = 0 yields mvEndPoint and the path runs
        // backward through the same control points.
        Vector3 vReturnPoint = Mathf.Pow(t, 3) * mvBeginPoint +
            3 * Mathf.Pow(t, 2) * u * mvPathPoint1 +
            3 * Mathf.Pow(u, 2) * t * mvPathPoint2 +
            Mathf.Pow(u, 3) * mvEndPoint;
        return vReturnPoint;     
    }

    public bool isFinished()
    {
        return mbIsFinished;
    }

    public bool isStarted()
    {
        return mbIsStarted;
    }

    /// <summary>
    /// Returns the fraction of time elapsed, clamped to 1. It is linear time, not distance along
    /// the curve.
    /// </summary>
    public float GetRate()
    {
        if (mbIsFinished)
            return 1;
        float ret = mfCurTime / mfAllTime;
        if (ret > 1)
            ret = 1;
        return ret;
    }
}
