using UnityEngine;

/// <summary>
/// Fish tide warning: shown when a fish tide is on its way, hidden SHOW_TIME seconds later.
/// </summary>
public class FightHUDMainPanelSubYuChao : MonoBehaviour
{
	private const float SHOW_TIME = 3f;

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
		Utils.SetActiveSafety(goEffect, false);
		Utils.SetActiveSafety(goEffect, true);
		timerShow.Startup(SHOW_TIME);
	}
}
