/// <summary>
/// Daily-task facts the task screens share.
/// </summary>
public class stTaskEverydayInfo
{
    /// <summary>
    /// Position IDs of the daily tasks with their own handling, as task_everyday.xml numbers them
    /// (position@id).
    /// </summary>
    public enum TaskEverydayInfoPos
    {
        eTEIP_Signin = 1,
        eTEIP_Share = 2,
        eTEIP_Charge = 3,
    }
}
