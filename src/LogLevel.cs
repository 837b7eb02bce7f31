/// <summary>
/// Severity of a Logger.Out line.
/// </summary>
public enum LogLevel
{
    WARNING,
}
