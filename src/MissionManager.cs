/*
 * Runs the mission system: it reads the mission and per-type config tables into memory, keeps
 * three mission slots ("packets") on show, and turns run statistics gathered in a MissionSubmit
 * into finished missions. During a run, ResetSubmit, BeginJump/EndJump and OnColliderGround feed
 * the shared MissionSubmit; Submit then checks every unclaimed slot against it and marks those
 * that are done as claimable. FinishMission refills a claimed slot with the next mission whose id
 * and type differ from the other slots. Serialize and Deserialize save and restore the last issued
 * id and the slot states as a delimited string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class MissionManager : BaseManager<MissionManager>
{
    private List<Mission> mMissionList;
    /// <summary>
    /// Award and localized title/description text ids for each MissionType, filled from the
    /// "missionAdd" table for types 1 to 13.
    /// </summary>
    private Dictionary<MissionType, MissionAdditon> mMissionAddtionMap;
    private Mission mCurMission;
    /// <summary>
    /// Id of the most recently issued mission; FinishMission picks the next candidate from here.
    /// </summary>
    private int mCurMissionId;
 
    public MissionSubmit mMissionSubmit;
    public static int mEndLessGroundIndex;
    /// <summary>
    /// Ground index the player last landed on in the endless run; OnColliderGround compares new
    /// landings against it.
    /// </summary>
    public static int mCurEndLessPlayerIndex;

    /// <summary>
    /// The three visible mission slots, at positions 0 to 2.
    /// </summary>
    private List<MissionPacket> mMissionPacketList;

    /// <summary>
    /// One list reused by every Submit call, so results from an earlier call are cleared by the
    /// next.
    /// </summary>
    private List<MissionResult> missionResultList = new List<MissionResult>();
    public bool mIsJump;
    private DateTime mJumpBeginDate;

    /// <summary>
    /// The type table must be loaded before the mission table, because each mission's award is
    /// looked up by its type in mMissionAddtionMap.
    /// </summary>
    public override bool Init(params object[] pParas)
    {
        mMissionAddtionMap = new Dictionary<MissionType, MissionAdditon>();

        TextAsset txtAdd = ResourcesLoader.loadResource<TextAsset>("Config/Text/missionAdd");
        LocalizationManager.m_Instance.LoadTextResByStringData("missionAdd", txtAdd.text);

        for(int i=1;i<=13;i++)
        {
            MissionAdditon addition = new MissionAdditon();
            string id = i.ToString();
            addition.mAward = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("missionAdd", id, "award"));
            addition.mTitleText = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("missionAdd", id, "title"));
            addition.mDesText = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("missionAdd", id, "des"));
            mMissionAddtionMap.Add((MissionType)i, addition);
        }

        TextAsset txt = ResourcesLoader.loadResource<TextAsset>("Config/Text/mission");
        LocalizationManager.m_Instance.LoadTextResByStringData("mission", txt.text);
  
        mMissionList = new List<Mission>();
        for (int i = 1; i <= Global.MissionCount; i++)
        {
            Mission mission = new Mission();
            mission.mId = i;
            string id = i.ToString();
            mission.mMissionType = (MissionType)(int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("mission", id, "type")));
            mission.mGoalMin = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("mission", id, "goal_min"));
            mission.mGoalMax = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("mission", id, "goal_max"));
            mission.mTimes = int.Parse(LocalizationManager.m_Instance.GetDataByDictionary("mission", id, "times"));
            mission.mAward = GetMissionAward(mission.mMissionType);
            mMissionList.Add(mission);
        }

        // The first three missions go into the slots below, so the next mission issued starts at
        // id 4.
        mCurMissionId = 3;
        mCurMission = mMissionList[0];

        mMissionSubmit = new MissionSubmit();

        mMissionPacketList = new List<MissionPacket>();

        // Slot i holds mission i, so mission ids 1 to 3 start out on show.
        for (int i = 1; i <= 3; i++)
        {
            MissionPacket mp = new MissionPacket();

            mp.mMissionId = i;
            mp.mMission = mMissionList[i - 1] ;
            mp.mIsCouldClaimed = false;
            mp.mIndex = i - 1;

            mMissionPacketList.Add(mp);
        } 

        return base.Init(pParas);
    }

    public bool CheckIsCouldClaim()
    {
        bool result = false;
        for(int i=0;i<mMissionPacketList.Count;i++)
        {
            if (mMissionPacketList[i].mIsCouldClaimed)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Each candidate is checked against the two other slots: if one of them shows the same id or
    /// the same type, the next id is tried. For example, with slots on missions 2, 3 and 5 and
    /// mCurMissionId 5, finishing slot 0 tries mission 6, and moves on to 7 if mission 6 has the
    /// same type as mission 3.
    /// </summary>
    public void FinishMission(int index)
    {
        mCurMissionId++;
        // Past Global.MissionCount the id starts again at 30 rather than at 1.
        if (mCurMissionId > Global.MissionCount)
            mCurMissionId = 30;

        Mission final_mission = null;

        while (true)
        {
            bool cansee = true;
            final_mission = mMissionList[mCurMissionId-1];
            for (int i = 0; i < mMissionPacketList.Count; i++)
            {
                if (i == index)
                    continue;

                if (final_mission.mId == mMissionPacketList[i].mMissionId
                    || final_mission.mMissionType == mMissionPacketList[i].mMission.mMissionType)
                {
                    cansee = false;
                    break;
                }
            }

            if (cansee)
                break;

            mCurMissionId++;
            if (mCurMissionId > Global.MissionCount)
                mCurMissionId = 30;
        }

        // The slot is reset to unclaimable so that the next Submit tests its new mission.
        mMissionPacketList[index].mIsCouldClaimed = false;
        mMissionPacketList[index].mMission = final_mission;
        mMissionPacketList[index].mMissionId = final_mission.mId;
    }

    public MissionPacket GetMissionPacket(int index)
    {
        return mMissionPacketList[index];
    }

    public Mission GetCurMission()
    {
        return null;
    }

    /// <summary>
    /// Ids are 1-based, so mission id maps to list position id - 1.
    /// </summary>
    public Mission GetMission(int id)
    {
        return mMissionList[id-1];
    }

    public int GetMissionAward(MissionType type)
    {
        return mMissionAddtionMap[type].mAward;
    }

    public string GetMissionTitle(int id)
    {
        Mission mission = mMissionList[id - 1];
        MissionType type = mission.mMissionType;
        string title = LocalizationManager.m_Instance.GetText(mMissionAddtionMap[type].mTitleText);

        return title;
    }

    /// <summary>
    /// The localized text is used as a format string; each type fills its placeholders from the
    /// mission's goal_min, goal_max or times values. Types without a case here return the text
    /// unformatted.
    /// </summary>
    public string GetMissionDes(int id)
    {
        Mission mission = mMissionList[id - 1];
        MissionType type = mission.mMissionType;

        string des = LocalizationManager.m_Instance.GetText(mMissionAddtionMap[type].mDesText);
        switch (type)
        {
            case MissionType.eEL_AtLeast_Score:
                des = string.Format(des, mission.mGoalMin);
                break;
			case MissionType.eEL_AtLeast_Cherry:
				des = string.Format(des, mission.mGoalMin);
				break;
            case MissionType.eEL_Between_Score:
                des = string.Format(des, mission.mGoalMin, mission.mGoalMax);
                break;

            case MissionType.eELT_AtLeast_JumpOver:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eELT_Cherry:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eELT_Fly_Time:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eELT_Fly_JumpOver:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eELC_Cherry:
                des = string.Format(des, mission.mGoalMin, mission.mTimes);
                break;
            case MissionType.eEL_JumpOver_X:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eEL_JumpOver_Time:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eEL_PassStep_OBO:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eEL_JumpOver_Count:
                des = string.Format(des, mission.mGoalMin);
                break;
            case MissionType.eELC_Between_Score:
                des = string.Format(des, mission.mGoalMin, mission.mGoalMax, mission.mTimes);
                break;
        }
        return des;
    }

    /// <summary>
    /// Format is "&lt;mCurMissionId&gt;c" followed by each packet's own text plus "fi", in slot
    /// order; Deserialize splits on those same markers.
    /// </summary>
    public string Serialize()
    {
        string data = string.Empty;
        data += mCurMissionId.ToString();
        data += "c";

        for(int i=0;i<mMissionPacketList.Count;i++)
        {
            data += mMissionPacketList[i].Serialize();
            data += "fi";
        }

        return data;
    }

    /// <summary>
    /// Expects the Serialize layout: the id comes before the first "c", and the text after it holds
    /// one "fi"-separated entry per slot.
    /// </summary>
    public void Deserialize(string data)
    {
        string[] parts = data.Split(new string[] { "c" }, StringSplitOptions.RemoveEmptyEntries);
        mCurMissionId = int.Parse(parts[0]);

        string[] packetTexts = parts[1].Split(new string[] { "fi" }, StringSplitOptions.RemoveEmptyEntries);
        for(int i=0;i<mMissionPacketList.Count;i++)
        {
            mMissionPacketList[i].Deserialize(packetTexts[i]);
        }
    }

    /// <summary>
    /// Sets up the counters for a new endless run: the ground index starts at 1, the player's
    /// landed index at 0, and no jump is running.
    /// </summary>
    public void ResetSubmit()
    {
        mEndLessGroundIndex = 1;
        mMissionSubmit.Reset();
        mCurEndLessPlayerIndex = 0;
        mIsJump = false;    
    }

    public void BeginJump()
    {
        UnityEngine.Debug.Log("BeginJump");
        mIsJump = true;
        mJumpBeginDate = DateTime.Now;
    }

    /// <summary>
    /// Adds the wall-clock time since BeginJump to the running jump total; if no jump is running
    /// the call is ignored, and a non-positive span adds nothing.
    /// </summary>
    public void EndJump()
    {
        UnityEngine.Debug.Log("EndJump");
        if (!mIsJump)
            return;

        TimeSpan duration = DateTime.Now - mJumpBeginDate;

        if (duration.TotalSeconds > 0)
        {
            mMissionSubmit.mJumpTimeTotal += (float)duration.TotalSeconds;
        }

        mIsJump = false;
    }

    public void JumpMission()
    {
    }

    /// <summary>
    /// Only landings further forward count. A gap of 1 extends the one-by-one streak; any larger
    /// gap resets the streak and counts the skipped grounds. For example, landing on 6 from 3 gives
    /// gap 3: the streak goes to 0 and 2 jump-overs are added. Landing on the same or an earlier
    /// index changes nothing.
    /// </summary>
    public void OnColliderGround(int index)
    {
        if (index > mCurEndLessPlayerIndex)
        {
            int gap = index - mCurEndLessPlayerIndex;

            if (gap == 1)
            {
                mMissionSubmit.AddOneByOneCount();
            }
            else
            {
                mMissionSubmit.mJumpOneByOneCounter = 0;
            }

            if (gap > 1)
            {
                mMissionSubmit.AddJumpOver(gap - 1);

            }

            mCurEndLessPlayerIndex = index;
        }
    }

    /// <summary>
    /// Slots already claimable are skipped, so a mission is reported only once. Each newly finished
    /// mission gets its formatted description and is flagged claimable until FinishMission replaces
    /// it.
    /// </summary>
    public List<MissionResult> Submit()
    {
        missionResultList.Clear();

        for(int i=0;i<mMissionPacketList.Count;i++)
        {
            if (mMissionPacketList[i].mIsCouldClaimed)
                continue;

            MissionResult result = mMissionPacketList[i].mMission.Submit(mMissionSubmit);
            if (result.isFinish)
            {
                result.missionDes = GetMissionDes(mMissionPacketList[i].mMission.mId);
                mMissionPacketList[i].mIsCouldClaimed = true;
                UnityEngine.Debug.Log("finish mission");
                missionResultList.Add(result);
            }
        }

        return missionResultList;
    }
}
