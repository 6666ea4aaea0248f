/*
 * Plays named frame-based motions that turn elapsed time into a sprite name. Each SpriteMotion
 * spreads its frames evenly over its duration and then either loops or stops on its last frame,
 * calling its finish callback once. SpriteAnimation holds motions by name, ChangeMotion selects
 * one and rewinds it, and Run advances only the selected motion. Run returns null when no motion
 * is selected.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpriteAnimation
{
    public class SpriteMotion
    {
        public List<string> mFrames;//精灵动画列表
        public float m_CurTime;//当前时间
        public float m_DurationTime;//总共时间
        public bool m_IsLoop;
        public bool m_IsFinish;
        public System.Action m_FinishCallBack;
        private float mAverageTimePerFrame;//每帧的平均时间
        public SpriteMotion(string[] pFrame, float pTime, bool pIsLoop, System.Action pCallBack = null)
        {
            mFrames = new List<string>();
            for (int i = 0; i < pFrame.Length; i++)
            {
                mFrames.Add(pFrame[i]);
            }
            m_CurTime = 0;
            m_DurationTime = pTime;
            m_IsLoop = pIsLoop;
            m_IsFinish = false;
            m_FinishCallBack = pCallBack;
            // Each frame lasts the duration divided by the frame count; for example, 4 frames over
            // 1.0 s gives 0.25 s per frame.
            mAverageTimePerFrame = m_DurationTime / pFrame.Length;//计算每帧时间
        }
        /// <summary>
        /// Creates a motion with no frames. The time per frame is computed only as AddFrame adds
        /// frames.
        /// </summary>
        public SpriteMotion(float pTime, bool pIsLoop, System.Action pCallBack = null)
        {
            mFrames = new List<string>();
            m_CurTime = 0;
            m_DurationTime = pTime;
            m_IsLoop = pIsLoop;
            m_IsFinish = false;
            m_FinishCallBack = pCallBack;
        }
        public void AddFrame(string pFrame)
        {
            mFrames.Add(pFrame);
            mAverageTimePerFrame = m_DurationTime / mFrames.Count;
        }
        /// <summary>
        /// Worked example with 4 frames over 1.0 s: a time of 0.6 gives index 2. When looping, 1.1
        /// wraps to 0.1 and gives index 0. When not looping, the time is held at 1.0, whose index 4
        /// is clamped to the last frame, 3. After finishing, later calls return the last frame
        /// without advancing.
        /// </summary>
        public string Run(float pDeltaTime)
        {
            if (m_IsFinish)
            {
                return mFrames[mFrames.Count - 1];
            }

            m_CurTime += pDeltaTime;
            if (m_CurTime >= m_DurationTime)
            {
                if (m_IsLoop)
                {
                    m_CurTime = m_CurTime - m_DurationTime;
                }
                else
                {
                    m_CurTime = m_DurationTime;
                    if (null != m_FinishCallBack)
                    {
                        m_FinishCallBack();
                    }
                    m_IsFinish = true;
                }
            }

            int frameIndex = (int)(m_CurTime / mAverageTimePerFrame);
            if (frameIndex >= mFrames.Count)
            {
                frameIndex = mFrames.Count - 1;
            }
            return mFrames[frameIndex];
        }
        public void Reset()
        {
            m_CurTime = 0;
            m_IsFinish = false;
        }
        public void BindCallBack(System.Action pCallBack)
        {
            m_FinishCallBack = pCallBack;
        }
    }

    #region member variable
    public Dictionary<string, SpriteMotion> mMotions;
    public string m_CurMotion;
    #endregion
    public SpriteAnimation()
    {
        mMotions = new Dictionary<string, SpriteMotion>();
    }
    public void AddMotion(string pMotionName, SpriteMotion pMotion)
    {
        if (mMotions.ContainsKey(pMotionName) == false)
        {
            mMotions.Add(pMotionName, pMotion);
        }
    }
    public void AddMotion(string pMotionName, string[] pFrame, float pTime, bool pIsLoop, System.Action pCallBack = null)
    {
        if (mMotions.ContainsKey(pMotionName) == false)
        {
            mMotions.Add(pMotionName, new SpriteMotion(pFrame, pTime, pIsLoop, pCallBack));
        }
    }
    /// <summary>
    /// Selecting an unknown name keeps the current motion. Selecting any known one, including the
    /// current one, rewinds it to its first frame.
    /// </summary>
    public void ChangeMotion(string pName)
    {
        if (!mMotions.ContainsKey(pName))
        {
            return;
        }
        m_CurMotion = pName;
        mMotions[m_CurMotion].Reset();
    }
    public string Run(float pDeltaTime)
    {
        if (string.IsNullOrEmpty(m_CurMotion))
        {
            return null;
        }
        if (!mMotions.ContainsKey(m_CurMotion))
        {
            return null;
        }
        return mMotions[m_CurMotion].Run(pDeltaTime);
    }
}
