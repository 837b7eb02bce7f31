/// <summary>
/// State of a server in the server list; it also names the state sprite (state{n}). Any value
/// below SERVER_MAINTAINED is shown as maintained.
/// </summary>
public enum ServerItemState
{
    SERVER_MAINTAINED = 0,
}
