using UnityEngine;

/// <summary>
/// Bomb net effect: shown when a bomb net is synced, its effect restarted on every bomb, hidden again
/// SHOW_TIME seconds after the last one.
/// </summary>
public class FightHUDMainPanelSubZhaDan : MonoBehaviour
{
	private const float SHOW_TIME = 2f;

	private GameObject goEffect;
	private CTimer timerShow = new CTimer();

	void Awake()
	{
		Utils.AttachGameObjectByPath(ref goEffect, transform, "Effect");
	}

	void Update()
	{
		if (timerShow.TimeOver())
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI()
	{
		Utils.SetActiveSafety(gameObject, true);
		// Off and on again restarts the effect when a second bomb comes while the first still shows.
		Utils.SetActiveSafety(goEffect, false);
		Utils.SetActiveSafety(goEffect, true);
		timerShow.Startup(SHOW_TIME);
	}
}
