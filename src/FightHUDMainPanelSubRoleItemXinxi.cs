using UnityEngine;

/// <summary>
/// Info card of another player at the table, opened by tapping the seat: name, level, VIP level and
/// gold. It closes by itself after SHOW_TIME seconds, or when the seat is empty.
/// </summary>
public class FightHUDMainPanelSubRoleItemXinxi : MonoBehaviour
{
	private const float SHOW_TIME = 3f;

	private UILabel lblName;
	private UILabel lblLevel;
	private UILabel lblVip;
	private UILabel lblGold;
	private CTimer timerShow = new CTimer();

	void Awake()
	{
		Utils.AttachComponentByPath(ref lblName, transform, "Name");
		Utils.AttachComponentByPath(ref lblLevel, transform, "Level");
		Utils.AttachComponentByPath(ref lblVip, transform, "Vip");
		Utils.AttachComponentByPath(ref lblGold, transform, "Gold");
	}

	void Update()
	{
		if (timerShow.TimeOver())
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI(byte ucPos)
	{
		CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(ucPos);
		if (roleInfo == null)
		{
			timerShow.Clear();
			Utils.SetActiveSafety(gameObject, false);
			return;
		}

		// Awake runs on the first activation, so the card is switched on before it is filled.
		Utils.SetActiveSafety(gameObject, true);
		if (lblName != null)
		{
			lblName.text = roleInfo.strName;
		}
		if (lblLevel != null)
		{
			lblLevel.text = roleInfo.ucCurExpLevel.ToString();
		}
		if (lblVip != null)
		{
			lblVip.text = roleInfo.ucVipType.ToString();
		}
		if (lblGold != null)
		{
			lblGold.text = HandleMoneyUtilities.HandleMoney(CData.fight.GetFightRoleMoneyByPos(ucPos).ToString());
		}
		timerShow.Startup(SHOW_TIME);
	}
}
