namespace Network
{
	/// <summary>
	/// Connection state of a NetClient; set by its threads, acted on by NetClient.ProcessClient.
	/// </summary>
	public enum NET_STATUS
	{
		NOCNNT,
		CONNETING,
		CONNETDONE,
		CONNTED,
		CONNTFAIL,
		DISCONNT,
	}
}
