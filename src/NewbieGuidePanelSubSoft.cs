using UnityEngine;

/// <summary>
/// Soft (not forced) guide step: nothing is masked, a guide hand points at the target widget. With
/// the step's nGuideShow set, the hand moves from the hot point plus (nGuideBeginX, nGuideBeginY) to
/// the hot point plus (nGuideEndX, nGuideEndY) in nGuideMoveDuration ms, rests there, and starts over
/// every nGuideDuration ms (a shorter cycle than the move is taken as the move). It is turned by
/// nGuideRotate degrees.
/// </summary>
public class NewbieGuidePanelSubSoft : MonoBehaviour
{
	private GameObject goHand;

	private CNewbieGuideUnitConfig m_config = null;
	private Transform m_trsTarget = null;
	private Vector3 m_vPosBegin = Vector3.zero;
	private Vector3 m_vPosEnd = Vector3.zero;
	private float m_fStartTime = 0f;

	void Awake()
	{
		Utils.AttachGameObjectByPath(ref goHand, transform, "Hand");
	}

	void Update()
	{
		if (m_config == null || goHand == null || !goHand.activeSelf)
		{
			return;
		}
		if (m_trsTarget == null)
		{
			Utils.SetActiveSafety(goHand, false);
			return;
		}

		float fMove = m_config.nGuideMoveDuration * 0.001f;
		float fCycle = Mathf.Max(fMove, m_config.nGuideDuration * 0.001f);
		float fElapsed = Time.time - m_fStartTime;
		if (fCycle > 0f)
		{
			fElapsed %= fCycle;
		}
		float fRate = fMove > 0f ? Mathf.Clamp01(fElapsed / fMove) : 1f;
		goHand.transform.localPosition = m_vPosBegin + (m_vPosEnd - m_vPosBegin) * fRate;
	}

	/// <summary>
	/// Called whenever the hot point is laid out again; the hand's cycle restarts only for a new step,
	/// so following a moving target does not restart it. nPosHotX / nPosHotY are the hot point in UI
	/// root units, where the panel's hot widget has just been placed.
	/// </summary>
	public void UpdateNewbieGuideUIPanelBySoft(Transform trsTarget, UIWidget uiWidgetHot, int nPosHotX, int nPosHotY, CNewbieGuideUnitConfig config)
	{
		if (config == null)
		{
			return;
		}

		bool bNewStep = m_config != config;
		m_config = config;
		m_trsTarget = trsTarget;

		Vector3 vPosHot = new Vector3(nPosHotX, nPosHotY, 0f);
		m_vPosBegin = vPosHot + new Vector3(config.nGuideBeginX, config.nGuideBeginY, 0f);
		m_vPosEnd = vPosHot + new Vector3(config.nGuideEndX, config.nGuideEndY, 0f);

		bool bShowHand = config.nGuideShow != 0 && trsTarget != null;
		Utils.SetActiveSafety(goHand, bShowHand);
		if (!bShowHand)
		{
			return;
		}

		goHand.transform.localEulerAngles = new Vector3(0f, 0f, config.nGuideRotate);
		if (bNewStep)
		{
			m_fStartTime = Time.time;
			goHand.transform.localPosition = m_vPosBegin;
		}
	}
}
