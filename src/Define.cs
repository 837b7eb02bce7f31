/// <summary>
/// Seconds in one hour (3600) and one day (86400), as integers.
/// </summary>
public class Define
{
    public const int HOUR_TO_SECOND = 3600;
    public const int DAY_TO_SECOND = 86400;
}
