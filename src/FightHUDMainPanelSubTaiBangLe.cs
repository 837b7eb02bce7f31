using UnityEngine;

/// <summary>
/// "Great!" award: shows the gold of a big catch of the local seat for SHOW_TIME seconds.
/// </summary>
public class FightHUDMainPanelSubTaiBangLe : MonoBehaviour
{
	private const float SHOW_TIME = 3f;

	private UILabel lblGold;
	private GameObject goEffect;
	private CTimer timerShow = new CTimer();

	void Awake()
	{
		Utils.AttachComponentByPath(ref lblGold, transform, "Value");
		Utils.AttachGameObjectByPath(ref goEffect, transform, "Effect");
	}

	void Update()
	{
		if (timerShow.TimeOver())
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI(uint unGold)
	{
		Utils.SetActiveSafety(gameObject, true);
		if (lblGold != null)
		{
			lblGold.text = HandleMoneyUtilities.HandleMoney(unGold.ToString());
		}
		Utils.SetActiveSafety(goEffect, false);
		Utils.SetActiveSafety(goEffect, true);
		timerShow.Startup(SHOW_TIME);
	}
}
