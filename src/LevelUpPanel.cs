/*
 * Level-up reward popup. When the UI manager reports this panel loaded, it lays out one icon per
 * level-up reward in a centered row with staggered scale and fade tweens, and plays a sound.
 * Pressing the get button sends each icon's item as an award when a fight scene is active, then
 * destroys the panel. It also shows a tip once the player's level reaches the payment unlock
 * level. The icons in m_lstItemIcon carry the item id and amount that the award call uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpPanel : MonoBehaviour 
{
	private UIScrollView m_scView;
	private GameObject m_itemCell;
	private ExButton m_btnGet;

	private List<CItemUnitData> m_lstItem = new List<CItemUnitData>();

	private List<UICommonItem> m_lstItemIcon = new List<UICommonItem>();

	private	int SPACING_X = 100;

	void Awake()
	{
		// The lookups chain calls on the FindChild results, so a missing child named here ends in
		// a null reference exception.
		this.m_scView = this.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        this.m_itemCell = m_scView.transform.FindChild("UICommonItem").gameObject;

        Utils.SetActiveSafety(m_itemCell, false);
		
		this.m_btnGet = this.transform.FindChild("BtnGet").GetComponent<ExButton>();
        this.m_btnGet.onClick.Add(new EventDelegate(OnBtnGetClick));

		EventDispatcher.GameWorld.Regist ("LoadUIComplete", new MyEventHandler (this.OnLoadUIComplete));
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist ("LoadUIComplete", new MyEventHandler (this.OnLoadUIComplete));
	}

    private object OnLoadUIComplete(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nPanelID != CUIIDDefine.UI_LEVEL_UP_PANEL_ID)
        {
            return null;
        }

        this.SetData();
		CSoundManager.singleton.PlayEffect("by_lvup");
        return null;
    }

	private void CloseUI()
	{
		CUIManager.singleton.DestroyUI(this.gameObject, false);

		// The level check runs after the panel is destroyed, and only the confirm tip depends on
		// it.
		if (CData.playerInfo.GetLev() >= SingletonConfig<CXMLRechargerConfig>.singleton.PaymentUnlockLv)
		{
            CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.FormatStr("levelup_tip"));
		}
	}

	private void OnBtnGetClick()
	{
		this.ShowAnimation();
		this.CloseUI();
	}

	private void ShowAnimation()
	{
		if (this.m_lstItemIcon != null && UICamera.mainCamera != null)
		{
			for (int i = 0; i < this.m_lstItemIcon.Count; i++) 
			{
				if (this.m_lstItemIcon [i] == null) 
				{
					continue;
				}

				// Each icon's viewport position is passed to AwardItem as its last argument.
				Vector3 pos = UICamera.mainCamera.WorldToViewportPoint (m_lstItemIcon[i].transform.position);

				// Outside a fight scene no award call is made here.
				if (Singleton<CSceneManager>.singleton.IsInFightScene()) 
				{
                    CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, (uint)m_lstItemIcon[i].nItemTypeID, (uint)m_lstItemIcon[i].nItemAmount, true, pos);
				}
			}
		}
    }

	private void SetData()
	{
		this.m_lstItem = CData.playerInfo.GetLevUpReward ();
		this.SetScViewData();
	}

	private void SetScViewData()
    {
        // The start x centers the row. Four items at spacing 100 start at -150 and end at 150,
        // because -100 / 2 * 3 = -150.
        Vector3 v = new Vector3(-SPACING_X / 2 * (m_lstItem.Count - 1), 0.0f, 0.0f);
		this.m_lstItemIcon.Clear ();
		for (int i = 0; i < this.m_lstItem.Count; i++) 
		{
			UICommonItem item = NGUITools.AddChild(this.m_scView.gameObject, this.m_itemCell).GetComponent<UICommonItem>();
			if (item != null) 
			{
				item.gameObject.SetActive(true);

				item.SetData(this.m_lstItem[i].nItemID, this.m_lstItem[i].nAmount, false, true);

                item.transform.localPosition  = v;
                v.x += SPACING_X;

                TweenScale scale = item.GetComponent<TweenScale>();
                TweenAlpha alpha = item.GetComponent<TweenAlpha>();
                if (scale != null)
                {
                    scale.ignoreTimeScale = true;
                    // Item 0 waits 0.4 s and each later item 0.2 s more. Ignoring time scale keeps
                    // the tweens running when game time is scaled.
                    scale.delay = (i + 2) * 0.2f;
                }
                if (alpha != null)
                {
                    alpha.value = 0;
                    alpha.ignoreTimeScale = true;
                    alpha.delay = (i + 2) * 0.2f;
                }

                m_lstItemIcon.Add(item);
			}
		}
	}
}
