using System;
using System.Collections.Generic;

/*
 * Runs each task once, when the game time passed to Update since it was added reaches its aim
 * time. GameMain.Update drives it with Time.deltaTime.
 */
public class TimeTaskManager : BaseManager<TimeTaskManager>
{
    private class TimeTask
    {
        public float m_AimTime;
        // Summed in double, so that frames of dt add up to the aim time without float drift.
        public double m_CurTime;
        public Action m_CallBack;
    }

    private List<TimeTask> m_Tasks = new List<TimeTask>();

    public void AddAimTimeTask(float pAimTime, Action pCallBack)
    {
        TimeTask task = new TimeTask();
        task.m_AimTime = pAimTime;
        task.m_CurTime = 0;
        task.m_CallBack = pCallBack;
        m_Tasks.Add(task);
    }

    public override void Update(float SecTime)
    {
        // A copy is walked, so tasks added by a callback start counting in the next Update.
        List<TimeTask> tasks = new List<TimeTask>(m_Tasks);
        for (int i = 0; i < tasks.Count; i++)
        {
            TimeTask task = tasks[i];
            task.m_CurTime += SecTime;
            if (task.m_CurTime >= task.m_AimTime)
            {
                m_Tasks.Remove(task);
                task.m_CallBack();
            }
        }
    }
}
