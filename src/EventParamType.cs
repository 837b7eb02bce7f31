/// <summary>
/// Parameter positions of the "strFightDataCreateFish" event, which CFightSea raises with
/// (main ID, sub ID, fish type, frame).
/// </summary>
public class EventParamType
{
    public const int FishID = 2;
}
