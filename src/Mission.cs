/*
 * Tracks run results against missions. During a run a MissionSubmit gathers the score, cherries,
 * flight time, best unbroken streak and jump-over counts; at run end Mission.Submit checks them
 * against the mission's type and goals, adding to the saved counters mCurIntCount and
 * mCurFloatCount for cumulative and consecutive types, and returns a MissionResult.
 * GetProgressRate and GetProgress read those counters, or an isFinish flag, to show progress.
 * MissionPacket saves a mission id, claim flag and counters as one string and restores them onto
 * the Mission that MissionManager returns for the id.
 */
using System;
using System.Collections.Generic;

public class MissionSubmit
{
    /// <summary>
    /// Score the run earned; Submit compares it with mGoalMin and, for the range types, mGoalMax.
    /// </summary>
    public int mGetSocre;
    // catch cherry
    public int mGetCherry;
    // total fly time , in seconds
    public float mJumpTimeTotal;
    // jump over one by one
    public int mJumpOneByOne;
    // fly over one by one 
    public int mJumpOneByOneCounter;
    // dictionary
    // jump over map, key is unit jump map which represents the jump map, value is number of obstacles,
    // for example: { 1 : 2 } means two wing in jump map type one.
    public Dictionary<int, int> mJumpOverMap;

    public MissionSubmit()
    {
        mGetSocre = 0;
        mGetCherry = 0;
        mJumpTimeTotal = 0.0f;
        mJumpOneByOne = 0;
        mJumpOneByOneCounter = 0;
        mJumpOverMap = new  Dictionary<int, int>();
    }

    /// <summary>
    /// Back to the constructor's state; the dictionary is cleared in place, so any reference to it
    /// held elsewhere sees the empty map.
    /// </summary>
    public void Reset()
    {
        mJumpOneByOneCounter = 0;
        mGetSocre = 0;
        mGetCherry = 0;
        mJumpTimeTotal = 0.0f;
        mJumpOneByOne = 0;
        mJumpOverMap.Clear();
    }

    /// <summary>
    /// Counts one more jump in the current streak and keeps the best streak so far in
    /// mJumpOneByOne; e.g. best 5 and streak 3 become streak 4, best 5, and two more calls give 6
    /// and 6. Nothing here resets the streak alone; Reset zeroes both.
    /// </summary>
    public void AddOneByOneCount()
    {
        mJumpOneByOneCounter ++;
        if (mJumpOneByOneCounter > mJumpOneByOne)
        {
            mJumpOneByOne = mJumpOneByOneCounter;
        }
    }

    /// <summary>
    /// Counts one more jump-over for the given map type key, a new key starting at 1, so
    /// AddJumpOver(1) twice leaves { 1 : 2 }.
    /// </summary>
    public void AddJumpOver(int jumpUnit)
    {
        if (mJumpOverMap.ContainsKey(jumpUnit))
        {
            mJumpOverMap[jumpUnit] ++ ;
        }
        else
        {
            mJumpOverMap.Add(jumpUnit, 1);
        }
    }
}

public class MissionResult
{
    public bool isFinish;

    /// <summary>
    /// Progress rate before this submit was applied; stays 0 for the one-shot types.
    /// </summary>
    public float beginRate;
    /// <summary>
    /// Set only when the mission finishes, to "1/1" or "goal/goal"; otherwise null.
    /// </summary>
    public string progressDes;
    public string missionDes;
    public Mission nextMission;

    /// <summary>
    /// Copied from Mission.mAward on every Submit, finished or not.
    /// </summary>
    public int award;

    public MissionResult()
    {
        // none finished mission in default
        isFinish = false;
    }
}

public class MissionAdditon
{
    public int mAward;
    public int mTitleText;
    public int mDesText;
}

/// <summary>
/// A mission definition plus its saved progress: mMissionType picks the rule in Submit,
/// GetProgressRate and GetProgress, the goal fields give its thresholds, and the two counters carry
/// progress between runs.
/// </summary>
public class Mission
{
    public int mId;
    // mission type
    public MissionType mMissionType;

    // goal
    public int mGoalMin;
    /// <summary>
    /// Upper bound, inclusive, read only by eEL_Between_Score and eELC_Between_Score.
    /// </summary>
    public int mGoalMax;

    // can times complete
    public int mTimes;

    // award
    public int mAward;

    // mission des
    public int mDesText;
    public int mTitleText;

    /// <summary>
    /// Running total for eELT_Cherry and eELT_Fly_JumpOver, or the current streak of qualifying
    /// runs for eELC_Cherry and eELC_Between_Score; Submit changes it and Serialize saves it.
    /// </summary>
    public int mCurIntCount;
    /// <summary>
    /// Accumulated flight seconds, changed only by eELT_Fly_Time in Submit.
    /// </summary>
    public float mCurFloatCount;

    /// <summary>
    /// Saves only the two progress counters as "int|float", e.g. 3 and 4.5 give "3|4.5"; type and
    /// goals are not stored.
    /// </summary>
    public string Serialize()
    {
        string data = "";

        data += mCurIntCount.ToString();
        data += "|";
        data += mCurFloatCount.ToString();

        return data;
    }

    /// <summary>
    /// Reads the counters back in the same order. Empty parts are dropped, so an empty string or
    /// one without a second number leaves too few parts and indexing throws
    /// IndexOutOfRangeException; non-numeric text makes Parse throw FormatException.
    /// </summary>
    public void Deserialize(string data)
    {
        string[] arrSp = data.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

        mCurIntCount = int.Parse(arrSp[0]);
        mCurFloatCount = float.Parse(arrSp[1]);
    }

    /// <summary>
    /// Fraction of the goal done. Types that use isFinish give only 1 or 0; cumulative types divide
    /// the total by mGoalMin and streak types by mTimes. The result is not clamped, a zero divisor
    /// gives NaN or infinity rather than an exception, and unlisted types give 0.
    /// </summary>
    public float GetProgressRate(bool isFinish = false)
    {
        float rate = 0f;

        switch (mMissionType)
        {

            case MissionType.eEL_AtLeast_Score:
                /**
                 *  最少获得 1 金币
                 */
                if (isFinish)
                {
                    rate = 1.0f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            case MissionType.eEL_AtLeast_Cherry:
                /**
                 最少获得 1 樱桃
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            case MissionType.eEL_Between_Score:
                /**
                 获得 2~10 金币
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            case MissionType.eELT_AtLeast_JumpOver:
                /**
                 最少飞越 1 个雪人
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            // Total over runs against the goal: 15 cherries toward 20 give 0.75, and 23 give 1.15.
            case MissionType.eELT_Cherry:
                /**
                 累积攫取 20 樱桃
                 */
                rate = (float)mCurIntCount / (float)mGoalMin;
                break;
            case MissionType.eELT_Fly_Time:

                /**
                 飞行 15秒
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            case MissionType.eELT_Fly_JumpOver:
                /**
                 连续飞越6个雪人而不碰撞
                 * 
                 */
                rate = (float)mCurIntCount / (float)mGoalMin;
                break;
            // Streak against the required run count: 2 of 3 qualifying runs in a row give about
            // 0.667.
            case MissionType.eELC_Cherry:
                /**
                 连续获得10枚樱桃
                 */
                rate = (float)mCurIntCount / (float)mTimes;

                break;
            case MissionType.eEL_JumpOver_X:
                /**
                 飞越7.5个雪人
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }

                break;
            case MissionType.eEL_JumpOver_Time:
                /**
                 飞越持续达到或超过30s，即可完成
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }

                break;
            case MissionType.eEL_PassStep_OBO:
                /**
                 连续飞越10个雪人而不碰撞
                 * 
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }

                break;
            case MissionType.eEL_JumpOver_Count:
                /**
                 成功跳越雪人5次
                 */
                if (isFinish)
                {
                    rate = 1f;
                }
                else
                {
                    rate = 0f;
                }
                break;
            case MissionType.eELC_Between_Score:
                /**
                 连续三次获得的金币量均在[25-35]中
                 */
                rate = (float)mCurIntCount / (float)mTimes;
                
                break;
        }

        return rate;
    }
    


    /// <summary>
    /// Same cases as GetProgressRate, as text: "1/1" or "0/1" from isFinish, or "current/goal" with
    /// the raw counter, e.g. "15/20" or "2/3", and counts past the goal shown as they are, e.g.
    /// "23/20"; an unlisted type gives an empty string.
    /// </summary>
    public string GetProgress(bool isFinish = false)
    {
        string progress = string.Empty;

        switch (mMissionType)
        {

            case MissionType.eEL_AtLeast_Score:

                /**
                 *  最少获得 1 金币
                 */

                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eEL_AtLeast_Cherry:

                /**
                 最少获得 1 樱桃
                 */

                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eEL_Between_Score:

                /**
                 获得 2~10 金币
                 */

                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eELT_AtLeast_JumpOver:
                /**
                 最少飞越 1 个雪人
                 */

                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }
                break;


            case MissionType.eELT_Cherry:

                /**
                 累积攫取 20 樱桃
                 */
                progress = mCurIntCount.ToString() + "/" + mGoalMin.ToString();

                break;

            case MissionType.eELT_Fly_Time:

                /**
                 飞行 15秒
                 */
                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eELT_Fly_JumpOver:

                /**
                 连续飞越6个雪人而不碰撞
                 * 
                 */
                progress = mCurIntCount.ToString() + "/" + mGoalMin.ToString();

                break;

            case MissionType.eELC_Cherry:

                /**
                 连续获得10枚樱桃
                 */
                progress = mCurIntCount.ToString() + "/" + mTimes.ToString();

                break;

            case MissionType.eEL_JumpOver_X:

                /**
                 飞越7.5个雪人
                 */

                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eEL_JumpOver_Time:


                /**
                 飞越持续达到或超过30s，即可完成
                 */
                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eEL_PassStep_OBO:
                /**
                 连续飞越10个雪人而不碰撞
                 * 
                 */
                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eEL_JumpOver_Count:
                /**
                 成功跳越雪人5次
                 */
                if (isFinish)
                {
                    progress = "1/1";
                }
                else
                {
                    progress = "0/1";
                }

                break;

            case MissionType.eELC_Between_Score:
                /**
                 连续三次获得的金币量均在[25-35]中
                 */
                progress = mCurIntCount.ToString() + "/" + mTimes.ToString();
                break;
          
        }

        return progress;
    }

    /// <summary>
    /// Checks one run's statistics against this mission. The one-shot types look only at this
    /// submit; eELT_Cherry, eELT_Fly_Time and eELT_Fly_JumpOver add it to the saved totals, and
    /// eELC_Cherry and eELC_Between_Score extend or reset a streak, so those counters change and
    /// submitting the same run twice counts it twice.
    /// </summary>
    public MissionResult Submit(MissionSubmit submit)
    {
        MissionResult missionResult = new MissionResult();

        switch (mMissionType)
        {

            case MissionType.eEL_AtLeast_Score:
                
                // Threshold is inclusive: with mGoalMin 1, a score of 1 finishes.
                if (submit.mGetSocre >= mGoalMin)
                {
                    missionResult.beginRate = 0f;
                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;
            case MissionType.eEL_AtLeast_Cherry:
               
                if (submit.mGetCherry >= mGoalMin)
                {
                    missionResult.beginRate = 0f;
                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }
                break;
            case MissionType.eEL_Between_Score:
                
                // Both ends inclusive: with goals 2 and 10, scores 2 and 10 finish, 11 does not.
                if (submit.mGetSocre >= mGoalMin && submit.mGetSocre <= mGoalMax)
                {
                    missionResult.beginRate = 0f;
                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }
                break;
            case MissionType.eELT_AtLeast_JumpOver:

                // Counts every jump-over in the run, summed across all map types; e.g. { 1 : 2, 3
                // : 1 } gives 3.
                int jumpOverTotal = 0;

                foreach (var value in submit.mJumpOverMap.Values)
                {
                    jumpOverTotal += value;
                }

                if (jumpOverTotal >= mGoalMin)
                {
                    missionResult.beginRate = 0f;

                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;

            case MissionType.eELT_Cherry:
                // Rate before this run is added, e.g. 15 of 20 gives 0.75; then 7 more cherries
                // make 22, which finishes and reports "20/20" rather than "22/20".
                missionResult.beginRate = (float)mCurIntCount / (float)mGoalMin;
                
                mCurIntCount += submit.mGetCherry;

                if (mCurIntCount >= mGoalMin)
                {
                    missionResult.isFinish = true;
                    missionResult.progressDes = mGoalMin.ToString() + "/" + mGoalMin.ToString();
                }

                break;

            case MissionType.eELT_Fly_Time:
                // Float division, so no cast is needed; 9.5 saved seconds toward 15 give about
                // 0.633 before this run's time is added.
                missionResult.beginRate = mCurFloatCount / mGoalMin;

                mCurFloatCount += submit.mJumpTimeTotal;

                if (mCurFloatCount >= mGoalMin)
                {
                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;

            case MissionType.eELT_Fly_JumpOver:
                // Same accumulation as eELT_Cherry, but the run's amount is the sum of all
                // jump-over counts in the map.
                missionResult.beginRate = (float)mCurIntCount / (float)mGoalMin;

                int jumpOverGained = 0;

                foreach (var value in submit.mJumpOverMap.Values)
                {
                    jumpOverGained += value;
                }

                mCurIntCount += jumpOverGained;

                if (mCurIntCount >= mGoalMin)
                {
                    missionResult.isFinish = true;
                    missionResult.progressDes = mGoalMin.ToString() + "/" + mGoalMin.ToString();
                }

                break;

            // A run with at least mGoalMin cherries extends the streak, any other run resets it to
            // 0. With mGoalMin 10 and mTimes 3, runs of 12 and 10 make 2, a run of 9 resets to 0,
            // and three qualifying runs in a row finish.
            case MissionType.eELC_Cherry:
                missionResult.beginRate = (float)mCurIntCount / (float)mTimes;
                if (submit.mGetCherry >= mGoalMin)
                {
                    mCurIntCount++;

                    if (mCurIntCount >= mTimes)
                    {
                        missionResult.isFinish = true;
                        missionResult.progressDes = mTimes.ToString() + "/" + mTimes.ToString();
                    }
                }
                else
                {
                    mCurIntCount = 0;
                }
                break;

            // Finishes if any map type key in the run is at least mGoalMin, however many
            // jump-overs it holds; the inner break only ends the foreach, and the break below
            // leaves the switch.
            case MissionType.eEL_JumpOver_X:
 
                foreach (var jumpMapType in submit.mJumpOverMap.Keys)
                {
                    if (jumpMapType >= mGoalMin)
                    {
                        missionResult.beginRate = 0f;

                        missionResult.isFinish = true;
                        missionResult.progressDes = "1/1";
                        break;
                    }
                }

                break;

            // Only this run's flight time counts, unlike eELT_Fly_Time, which adds across runs.
            case MissionType.eEL_JumpOver_Time:

                if (submit.mJumpTimeTotal >= mGoalMin)
                {
                    missionResult.beginRate = 0f;

                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;

            // Uses the run's best streak, not the current counter, so a streak broken before the
            // run ends still counts.
            case MissionType.eEL_PassStep_OBO:

                if (submit.mJumpOneByOne >= mGoalMin)
                {
                    missionResult.beginRate = 0f;

                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;

            // Same sum as eELT_AtLeast_JumpOver; only the mission type differs.
            case MissionType.eEL_JumpOver_Count:

                int jumpOverCount = 0;

                foreach (var value in submit.mJumpOverMap.Values)
                {
                    jumpOverCount += value;
                }

                if (jumpOverCount >= mGoalMin)
                {
                    missionResult.beginRate = 0f;

                    missionResult.isFinish = true;
                    missionResult.progressDes = "1/1";
                }

                break;

            // Same streak rule as eELC_Cherry, but a run qualifies when its score lies in the
            // inclusive range mGoalMin to mGoalMax.
            case MissionType.eELC_Between_Score:
                missionResult.beginRate = (float)mCurIntCount / (float)mTimes;
                if (submit.mGetSocre >= mGoalMin && submit.mGetSocre <= mGoalMax)
                {
                    mCurIntCount++;

                    if (mCurIntCount >= mTimes)
                    {
                        missionResult.isFinish = true;
                        missionResult.progressDes = mTimes.ToString() + "/" + mTimes.ToString();
                    }
                }
                else
                {
                    mCurIntCount = 0;
                }
                break;
        
        }

        missionResult.award = mAward;

        return missionResult;
    }
}

/// <summary>
/// Saved entry for one mission: its id, whether its reward can be claimed, and the mission's
/// progress counters.
/// </summary>
public class MissionPacket
{
    public int mMissionId;
    public Mission mMission;
    //是否可领取 
    public bool mIsCouldClaimed = false;
    public int mIndex;

    /// <summary>
    /// Joins id, claim flag and the mission's "int|float" data with "b"; id 12, claimable, counters
    /// 3 and 4.5 give "12bTrueb3|4.5", which Deserialize splits back into three parts. mMission
    /// must be set, or this throws NullReferenceException.
    /// </summary>
    public string Serialize()
    {
        string data = "";

        data += mMissionId.ToString();
        data += "b";
        data += mIsCouldClaimed.ToString();
        data += "b";
        data += mMission.Serialize();

        return data;
    }

    /// <summary>
    /// Restores in the order written: the id first, because it selects the Mission from
    /// MissionManager, then the counters are written onto that Mission object. bool.Parse accepts
    /// "True" or "False" in any case; a missing part throws IndexOutOfRangeException, and a null
    /// from GetMission makes the last line throw NullReferenceException.
    /// </summary>
    public void Deserialize(string data)
    {
        string[] arrSp = data.Split(new string[] { "b" }, StringSplitOptions.RemoveEmptyEntries);

        mMissionId = int.Parse(arrSp[0]);
        mIsCouldClaimed = bool.Parse(arrSp[1]);

        mMission = Single<MissionManager>.m_Instance.GetMission(mMissionId);
        mMission.Deserialize(arrSp[2]);
    }
}
