// Declared for the build; the Tasks issue fills it.
using System;

public class TaskManager : UnityDoDesSingle<TaskManager>
{
    public Action<int> RefreshTaskTotip;

    public void RefreshTask(TaskArgs args)
    {
    }
}
