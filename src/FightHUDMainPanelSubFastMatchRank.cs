using UnityEngine;

/// <summary>
/// Live ranking of a fast match: the local player's rank and the points of the ranks shown, one row
/// per place up to the match size (at most MAX_ROW). It redraws on every rank notice.
/// </summary>
public class FightHUDMainPanelSubFastMatchRank : MonoBehaviour
{
	private const int MAX_ROW = 8;

	private UILabel lblSelfRank;
	private GameObject[] arrGoRow = new GameObject[MAX_ROW];
	private UILabel[] arrLblRank = new UILabel[MAX_ROW];
	private UILabel[] arrLblPoint = new UILabel[MAX_ROW];
	private GameObject[] arrGoSelf = new GameObject[MAX_ROW];

	void Awake()
	{
		Utils.AttachComponentByPath(ref lblSelfRank, transform, "SelfRank");
		for (int i = 0; i < MAX_ROW; ++i)
		{
			// Rows are named Item0 to Item7 from first place down.
			string strRow = "Item" + i;
			Utils.AttachGameObjectByPath(ref arrGoRow[i], transform, strRow);
			Utils.AttachComponentByPath(ref arrLblRank[i], transform, strRow + "/Rank");
			Utils.AttachComponentByPath(ref arrLblPoint[i], transform, strRow + "/Point");
			Utils.AttachGameObjectByPath(ref arrGoSelf[i], transform, strRow + "/Self");
		}
		EventDispatcher.GameWorld.Regist("strFightDataFastMatchRankNotice", OnFastMatchRankNotice);
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("strFightDataFastMatchRankNotice", OnFastMatchRankNotice);
	}

	object OnFastMatchRankNotice(params object[] objs)
	{
		if (gameObject.activeInHierarchy)
		{
			UpdateUI();
		}
		return null;
	}

	/// <summary>
	/// A self rank of 0 means the server has not ranked the player yet and shows as "-".
	/// </summary>
	public void UpdateUI()
	{
		int nSelfRank = CData.fight.m_usQuickGameSelfRankCur;
		if (lblSelfRank != null)
		{
			lblSelfRank.text = nSelfRank > 0 ? nSelfRank.ToString() : "-";
		}

		int nRows = Mathf.Min(MAX_ROW, (int)CData.fight.m_nQuickGameType);
		for (int i = 0; i < MAX_ROW; ++i)
		{
			bool bShow = i < nRows && i < CData.fight.m_arrQuickGameRankPointCur.Length;
			Utils.SetActiveSafety(arrGoRow[i], bShow);
			if (!bShow)
			{
				continue;
			}
			if (arrLblRank[i] != null)
			{
				arrLblRank[i].text = (i + 1).ToString();
			}
			if (arrLblPoint[i] != null)
			{
				arrLblPoint[i].text = CData.fight.m_arrQuickGameRankPointCur[i].ToString();
			}
			Utils.SetActiveSafety(arrGoSelf[i], nSelfRank == i + 1);
		}
	}
}
