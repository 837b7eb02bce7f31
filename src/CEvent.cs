public class CEvent
{
    /// <summary>
    /// Positions in the parameter array an event handler receives.
    /// </summary>
    public class EventParamIndex
    {
        public const int EVENT_PARAM_INDEX_0 = 0;
        public const int EVENT_PARAM_INDEX_1 = 1;
        public const int EVENT_PARAM_INDEX_2 = 2;
        public const int EVENT_PARAM_INDEX_3 = 3;
        public const int EVENT_PARAM_INDEX_4 = 4;
        public const int EVENT_PARAM_INDEX_5 = 5;
    }
}
