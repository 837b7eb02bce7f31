/*
 * Animates one gourd throw: UpdateUI puts the gourd at the cannon and tweens it to a configured
 * throw point; when the tween ends, OnThrowFinished hides the gourd, shows the effect there and
 * starts timerShow, and Update hides the whole object once SHOW_TIME has run out. Each UpdateUI
 * call restarts this sequence from the start.
 */
using UnityEngine;

/// <summary>
/// Fish-release gourd: thrown from the seat's cannon to the throw point the server names (throw point
/// n is config position n + 1, GetHuLuPos1 to GetHuLuPos5, in viewport units), where it opens and
/// stays SHOW_TIME seconds.
/// </summary>
public class FightHUDMainPanelSubHuLu : MonoBehaviour
{
	private const float SHOW_TIME = 2f;

	private GameObject goHuLu;
	private GameObject goEffect;
	private TweenPosition twPosHuLu;
	private CTimer timerShow = new CTimer();

	void Awake()
	{
		Utils.AttachGameObjectByPath(ref goHuLu, transform, "HuLu");
		Utils.AttachGameObjectByPath(ref goEffect, transform, "Effect");
		Utils.AttachComponentByPath(ref twPosHuLu, transform, "HuLu");
	}

	void Update()
	{
		if (timerShow.TimeOver())
		{
			Utils.SetActiveSafety(gameObject, false);
		}
	}

	public void UpdateUI(byte ucPos, Vector3 vPosViewportCannon, byte ucThrowPoint)
	{
		// ViewportToLocal needs the UI camera, so nothing is shown without it.
		if (UICamera.mainCamera == null || goHuLu == null)
		{
			return;
		}

		Utils.SetActiveSafety(gameObject, true);
		Utils.SetActiveSafety(goHuLu, true);
		Utils.SetActiveSafety(goEffect, false);
		timerShow.Clear();

		Vector3 vPosStart = ViewportToLocal(vPosViewportCannon);
		Vector3 vPosEnd = ViewportToLocal(GetThrowPoint(ucThrowPoint));
		goHuLu.transform.localPosition = vPosStart;
		if (goEffect != null)
		{
			goEffect.transform.localPosition = vPosEnd;
		}

		if (twPosHuLu != null)
		{
			// The callback list is cleared before adding, so repeated throws do not stack
			// OnThrowFinished callbacks.
			twPosHuLu.onFinished.Clear();
			twPosHuLu.onFinished.Add(new EventDelegate(OnThrowFinished));
			twPosHuLu.from = vPosStart;
			twPosHuLu.to = vPosEnd;
			twPosHuLu.ResetToBeginning();
			twPosHuLu.PlayForward();
		}
		else
		{
			goHuLu.transform.localPosition = vPosEnd;
			OnThrowFinished();
		}
	}

	private Vector3 GetThrowPoint(byte ucThrowPoint)
	{
		// Only 1 to 4 are mapped; 0 and anything above 4 fall back to the first position, e.g. 3
		// gives GetHuLuPos4 and 7 gives GetHuLuPos1.
		switch (ucThrowPoint)
		{
			case 1:
				return CConfig.Config.GetHuLuPos2();
			case 2:
				return CConfig.Config.GetHuLuPos3();
			case 3:
				return CConfig.Config.GetHuLuPos4();
			case 4:
				return CConfig.Config.GetHuLuPos5();
		}
		return CConfig.Config.GetHuLuPos1();
	}

	private Vector3 ViewportToLocal(Vector3 vPosViewport)
	{
		Vector3 vPos = transform.InverseTransformPoint(UICamera.mainCamera.ViewportToWorldPoint(vPosViewport));
		// Depth is flattened to the panel's plane so the gourd and the effect do not drift in z.
		vPos.z = 0f;
		return vPos;
	}

	private void OnThrowFinished()
	{
		if (twPosHuLu != null)
		{
			twPosHuLu.onFinished.Clear();
		}
		Utils.SetActiveSafety(goHuLu, false);
		Utils.SetActiveSafety(goEffect, true);
		timerShow.Startup(SHOW_TIME);
	}
}
