// 主数据类
class CData
{
    /// <summary>
    /// Each accessor returns the shared Singleton instance, so every caller reads and writes the
    /// same data object.
    /// </summary>
    public static CPlayerInfoData playerInfo { get { return Singleton<CPlayerInfoData>.singleton; } }
    public static CFightData fight { get { return Singleton<CFightData>.singleton; } }
    public static CItemData item { get { return Singleton<CItemData>.singleton; } }
    public static CSigninData signin { get { return Singleton<CSigninData>.singleton; } }
    public static CRechargeData rechargeData { get { return Singleton<CRechargeData>.singleton; } }
    public static CTaskData task { get { return Singleton<CTaskData>.singleton; } }
    public static CMailboxData mailbox { get { return Singleton<CMailboxData>.singleton; } }
    public static CTelcardRecordData telcardRecordData { get { return Singleton<CTelcardRecordData>.singleton; } }
    public static CRankData ranking { get { return Singleton<CRankData>.singleton; } }
    public static CConversionData Conversion { get { return Singleton<CConversionData>.singleton; } }
    public static CMessageBoardData msgboard { get { return Singleton<CMessageBoardData>.singleton; } }

	/// <summary>
	/// Resets the player, fight, item, task, mailbox, ranking and message board data. Only player
	/// info and fight receive the relogin flag. Sign-in, recharge, telcard record and conversion
	/// data are not cleared here.
	/// </summary>
	static public void Clear(bool bReLoginServer)
	{
		playerInfo.Clear(bReLoginServer);
		fight.Clear(bReLoginServer);
		item.Clear();
		task.Clear();
		mailbox.Clear();
		ranking.Clear();
        msgboard.Clear();
	}
    /// <summary>
    /// Only player info is forwarded the timer tick from here.
    /// </summary>
    static public void OnTimer() {
        playerInfo.OnTimer();
    }
}
