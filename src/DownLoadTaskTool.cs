// Declared for the build; the Downloads issue fills it.
using System;

public class DownLoadTaskTool : UnityDoDesSingle<DownLoadTaskTool>
{
    public int StartTaskPlatform;
    public bool IsAccomplish;
    public Action<bool> refreshView;

    public void StartTask()
    {
    }

    public void GetAward()
    {
    }
}
