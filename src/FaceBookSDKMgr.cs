using UnityEngine;

/// <summary>
/// Plain stand-in for the game's Facebook service (sign-in, share, invite): there is no Facebook SDK
/// here, so no session is ever opened. IsInitialized stays false, and Share and Invite are declined:
/// they only log that nothing was posted or sent.
/// </summary>
public static class FaceBookSDKMgr
{
	private static bool s_bInitialized = false;

	public static bool IsInitialized
	{
		get { return s_bInitialized; }
	}

	public static void Share(string strLink)
	{
		Debug.Log("FaceBookSDKMgr.Share declined, no Facebook session: " + strLink);
	}

	public static void Invite()
	{
		Debug.Log("FaceBookSDKMgr.Invite declined, no Facebook session");
	}

	public static void Logout()
	{
		s_bInitialized = false;
	}
}
