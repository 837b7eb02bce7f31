/// <summary>
/// Stores whether the user agreement was accepted in PlayerPrefs as 1 or 0, and treats a missing
/// key or any other value as not accepted. Setting the state it already has writes nothing and
/// raises no "userAgreementChanged" event.
/// </summary>
public class UserAgreement
{
	static string s_strUserAgreementAcceptKey = "UserAgreementAccepted";
	public static bool IsUserAgreementAccepted()
	{
		if (!UnityEngine.PlayerPrefs.HasKey (s_strUserAgreementAcceptKey)) {
			return false;
		}

		int nAccepted = UnityEngine.PlayerPrefs.GetInt (s_strUserAgreementAcceptKey);

		return nAccepted == 1 ? true : false;
	}

	public static void SetUserAgreementAccepted(bool accept)
	{
		if (accept == IsUserAgreementAccepted()) {
			return;
		}

		int nAccepted = 0;
		if (accept) {
			nAccepted = 1;
		}
		UnityEngine.PlayerPrefs.SetInt (s_strUserAgreementAcceptKey, nAccepted);
		EventDispatcher.GameWorld.DispatchEvent ("userAgreementChanged");
	}
}
