/*
 * Shows one mail record in a recycled list cell and lets the player collect its items or, for one
 * status, open a support link. The list calls RefreshData with a record and its index, and the
 * cell draws it and then asks the mailbox about the next page at that index. Every cell listens
 * for the receive-success event and, on it, redraws from the record now stored at its index; only
 * the cell whose mail ID matches also shows the collected items.
 */
using System.Collections.Generic;
using UnityEngine;
using MyExtensionMethod;

public class MailboxPanelSubCell : MonoBehaviour, MyExtensionMethod.IItem<Network.stRequestMailsSubInfo>
{
    #region Private Member Variables

    private UILabel m_title;
    private UILabel m_desc;
    private UILabel m_time;
    private GameObject m_btnOpt;
    private GameObject m_received;

    private UITexture m_textureMailIcon;

    /// <summary>
    /// ID of the record last drawn, compared against the ID carried by the success event.
    /// </summary>
    private uint m_mailID;
    /// <summary>
    /// Set before drawing so the success handler can reread the record at this position.
    /// </summary>
    private int m_index;
    /// <summary>
    /// True when status is 2, which makes the button open the configured URL instead of collecting.
    /// </summary>
    private bool m_contectCS;

    /// <summary>
    /// Item ID and amount pairs filled by ParseItem when the mail is drawn, used to build the award
    /// list on success.
    /// </summary>
    private List<KeyValuePair<int, int>> m_currPickUpItem = new List<KeyValuePair<int, int>>();

    #endregion
    #region Private Member Methods

    private void FindObject(Transform tr)
    {
        CacheTransform = tr;
        tr.Find(ref m_title, "Title");
        tr.Find(ref m_desc, "Desc");
        tr.Find(ref m_time, "Time");
        tr.Find(ref m_btnOpt, "BtnOpt");
        tr.Find(ref m_received, "Received");

        tr.Find(ref m_textureMailIcon, "AvatarBox/Img");
    }

    #endregion
    #region MonoBehaviour Methods

    private void Awake()
    {
        FindObject(this.transform);
        UIEventListener.Get(m_btnOpt).onClick = OnBtnOptClick;
        EventDispatcher.GameWorld.Regist("mailbox_receive_success", OnReceiveSuccess);
    }

    private object OnReceiveSuccess(object[] objs)
    {
        // The record is read before the ID check so that non-matching cells also redraw; a null
        // record leaves the cell unchanged because UpdateAction returns on null.
        Network.stRequestMailsSubInfo data = CData.mailbox.GetMailInfo(m_index);

        uint mailID = EventDispatcher.GetParamValue<uint>(0, objs);
        if (mailID == m_mailID)
        {
            List<CItemUnitData> itemList = new List<CItemUnitData>();
            for (int i = 0; i < m_currPickUpItem.Count; ++i)
            {
                KeyValuePair<int, int> _kvp = m_currPickUpItem[i];
                CItemUnitData itemUnit = new CItemUnitData();
                itemUnit.nItemID = _kvp.Key;
                itemUnit.nAmount = _kvp.Value;
                itemList.Add(itemUnit);
            }

            CUIPanelContral.ShowCommonAwardPanel(itemList);
        }

        UpdateAction(data);

        return null;
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("mailbox_receive_success", OnReceiveSuccess);
    }

    #endregion
    #region Event Hanlders

    private void OnBtnOptClick(GameObject go)
    {
        if (m_contectCS)
            Application.OpenURL(SingletonConfig<CStringConfig>.singleton.GetStr("contectCS_URL"));
        else
            CData.mailbox.PickUpMsg(m_mailID);
    }

    #endregion
    #region IItem<stRequestMailsSubInfo> implementation

    public Transform CacheTransform { get; private set; }

    public void RefreshData(Network.stRequestMailsSubInfo data, int index)
    {
        m_index = index;

        UpdateAction(data);

        // Runs after drawing, for every index the list binds to this cell.
        CData.mailbox.QueryMsgNextPage(index);
    }

    private void UpdateAction(Network.stRequestMailsSubInfo data)
    {
        if (data == null)
            return;
        m_mailID = data.unMailID;
        m_title.text = data.strContent;
        m_desc.text = CData.mailbox.ParseItem(ref data, ref m_currPickUpItem);
        // Shows hours and minutes, then day, unpadded month and four-digit year.
        m_time.text = Utils.GetDateTime((int)data.unCreateTime).ToString("HH:mm dd/M/yyyy");

        // Status 0 or 2 shows the button and status 1 shows the received mark; any other value
        // shows neither.
        bool usable = data.unStatus == 0 || data.unStatus == 2;
        m_btnOpt.SetActive(usable);

        bool received = data.unStatus == 1;
        m_received.SetActive(received);

        m_contectCS = data.unStatus == 2;

        CResManager.singleton.LoadMailIconRes(m_textureMailIcon, string.Empty);
    }


    #endregion
}
