/// <summary>
/// 任务进度: sign names the task kind ("adv", "play"), amount the progress made
/// </summary>
public class TaskArgs
{
    public string sign;
    public int amount;
}
