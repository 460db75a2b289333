/// <summary>
/// Reasons passed to GameController.MissionFail. 0 is the timer's own "time's up".
/// </summary>
public static class EnumClass
{
    public static class FailCause
    {
        public const int Water = 1;
        public const int Crash = 2;
    }
}
