using UnityEngine;
using System.Collections;

/// <summary>
/// Gold won on a fish: the amount shows over the fish, then flies to the winning seat's cannon. When
/// it lands, strFightDataGetGoldDone tells the HUD to add the gold to that seat's shown money, and
/// the effect goes back to its pool (or is destroyed when the pool is full).
/// </summary>
public class FightHUDMainPanelSubGold : MonoBehaviour
{
	// Seconds the amount stays over the fish before it flies.
	private const float SHOW_TIME = 0.5f;

	private UILabel m_lblValue;
	private TweenPosition m_twPos;

	private byte m_ucPos;
	private uint m_unGold;
	private CacheObject<FightHUDMainPanelSubGold> m_goldQueue;

	void Awake()
	{
		Utils.AttachComponentByPath(ref m_lblValue, transform, "Value");
		m_twPos = GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Start and end are viewport positions of the fish and of the seat's cannon. Without the UI
	/// camera or a tween there is nothing to fly, and the gold lands at once.
	/// </summary>
	public void UpdateUI(Vector3 vPosViewportStart, Vector3 vPosViewportEnd, byte ucPos, ushort usShotID, ushort usFishType, uint unGold, int nFishGold, CacheObject<FightHUDMainPanelSubGold> goldQueue)
	{
		m_ucPos = ucPos;
		m_unGold = unGold;
		m_goldQueue = goldQueue;

		if (m_lblValue != null)
		{
			m_lblValue.text = HandleMoneyUtilities.HandleMoney(unGold.ToString());
		}

		if (UICamera.mainCamera == null || m_twPos == null || transform.parent == null)
		{
			OnFlyFinished();
			return;
		}

		Vector3 vPosStart = ViewportToLocal(vPosViewportStart);
		Vector3 vPosEnd = ViewportToLocal(vPosViewportEnd);
		transform.localPosition = vPosStart;
		StopAllCoroutines();
		StartCoroutine(Fly(vPosStart, vPosEnd));
	}

	private Vector3 ViewportToLocal(Vector3 vPosViewport)
	{
		Vector3 vPos = transform.parent.InverseTransformPoint(UICamera.mainCamera.ViewportToWorldPoint(vPosViewport));
		vPos.z = 0f;
		return vPos;
	}

	IEnumerator Fly(Vector3 vPosStart, Vector3 vPosEnd)
	{
		yield return new WaitForSeconds(SHOW_TIME);

		m_twPos.onFinished.Clear();
		m_twPos.onFinished.Add(new EventDelegate(OnFlyFinished));
		m_twPos.from = vPosStart;
		m_twPos.to = vPosEnd;
		m_twPos.ResetToBeginning();
		m_twPos.PlayForward();
	}

	private void OnFlyFinished()
	{
		if (m_twPos != null)
		{
			m_twPos.onFinished.Clear();
		}

		EventDispatcher.GameWorld.DispatchEvent("strFightDataGetGoldDone", m_ucPos, m_unGold);

		if (m_goldQueue == null || !m_goldQueue.RecoverSpawn(this))
		{
			Destroy(gameObject);
		}
	}
}
