/*
 * The endless-mode mission kinds, numbered as the mission tables (Config/Text/mission and
 * missionAdd) refer to them.
 */
public enum MissionType
{
    eEL_AtLeast_Score = 1,
    eEL_AtLeast_Cherry = 2,
    eEL_Between_Score = 3,
    eELT_AtLeast_JumpOver = 4,
    eELT_Cherry = 5,
    eELT_Fly_Time = 6,
    eELT_Fly_JumpOver = 7,
    eELC_Cherry = 8,
    eEL_JumpOver_X = 9,
    eEL_JumpOver_Time = 10,
    eEL_PassStep_OBO = 11,
    eEL_JumpOver_Count = 12,
    eELC_Between_Score = 13
}
