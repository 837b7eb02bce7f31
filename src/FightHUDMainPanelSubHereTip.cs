using UnityEngine;

/// <summary>
/// "You are here" tip: on entering the fight it points at the local seat's cannon for SHOW_TIME
/// seconds.
/// </summary>
public class FightHUDMainPanelSubHereTip : MonoBehaviour
{
	private const float SHOW_TIME = 3f;

	private CTimer timerShow = new CTimer();

	void Update()
	{
		if (timerShow.TimeOver())
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI()
	{
		if (CFightStage.singleton == null || UICamera.mainCamera == null)
		{
			return;
		}

		Utils.SetActiveSafety(gameObject, true);
		Vector3 vPosViewport = CFightStage.singleton.GetCannonViewportPos(CData.fight.m_ucRoomTablePos);
		vPosViewport.z = 0f;
		transform.position = UICamera.mainCamera.ViewportToWorldPoint(vPosViewport);
		timerShow.Startup(SHOW_TIME);
	}
}
