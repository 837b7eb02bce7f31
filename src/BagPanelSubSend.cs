/*
 * Modal panel for choosing a quantity of one bag item and then either sending it to another player
 * or decomposing it. SetData picks the mode, the step size m_nChangeValue and the starting
 * quantity. The add and delete buttons move the quantity by that step, and SetItemNum redraws the
 * label and enables or disables both buttons. In send mode, Sure checks the typed ID, keeps it in
 * m_strPendingID and asks for the receiver's nickname. The "bagGetNickName" event then shows a
 * confirmation whose callback sends the present. In decompose mode, Sure records the counts on
 * CData.item and confirmation sends the decompose request.
 */
using UnityEngine;

/// <summary>
/// 背包子页面->发送道具面板
/// </summary>
public class BagPanelSubSend : MonoBehaviour
{
    private GameObject m_goSend;
    private GameObject m_goSendCenter;

    private GameObject m_goCode;

    private ExButton m_btnClose;
    private ExButton m_btnSure;

    private UILabel m_txtContent1;
    private UILabel m_txtContent2;
    private UIInput m_inputCode;

    private UILabel m_txtItemName;
    private UICommonItem m_item;

    private UILabel m_txtItemNum;
    private ExButton m_btnDel;
    private UISprite m_sprBtnDel;
    private ExButton m_btnAdd;
    private UISprite m_sprBtnAdd;

    /// <summary>
    /// m_pos1 is the centre block's position in send mode.
    /// </summary>
    private Vector3 m_pos1 = Vector3.zero;
    /// <summary>
    /// Used in decompose mode, where the ID input is hidden and the centre block moves down 15
    /// units.
    /// </summary>
    private Vector3 m_pos2 = new Vector3(0, -15, 0);

    private int m_nItemNum;                         //当前选取的数量
    private int m_nOwnNum;							//玩家拥有的数量

    private UIInput m_inputID;
    private string m_strPendingID;                  //请求昵称时的对方ID
    private CItemUnitData m_itemConfig;

    private bool bFenjie = false;
    /// <summary>
    /// Set in SetData from the decompose config or the item's nCanSendLimit. If that lookup returns
    /// null, the value left over from the previous SetData is kept.
    /// </summary>
    private int m_nChangeValue;					//增加数量的值
    /// <summary>
    /// Unity初始化
    /// </summary>
    void Awake()
    {
        GameObject go = this.transform.FindChild("Bg/sprMark").gameObject;
        // Tapping the backdrop closes the panel the same way as the Close button.
        UIEventListener.Get(go).onClick = this.OnBtnCloseClick;

        this.m_goSend = this.transform.FindChild("SendPanel").gameObject;
        this.m_goSendCenter = this.m_goSend.transform.FindChild("GameObject").gameObject;

        this.m_goCode = this.transform.FindChild("CodePanel").gameObject;
        // The code panel starts hidden. Its input is cleared on every SetData.
        Utils.SetActiveSafety(this.m_goCode, false);

        this.m_btnClose = this.transform.transform.FindChild("Close").GetComponent<ExButton>();
        UIEventListener.Get(this.m_btnClose.gameObject).onClick = this.OnBtnCloseClick;
        this.m_btnSure = this.transform.FindChild("BtnSure").GetComponent<ExButton>();
        this.m_btnSure.onClick.Add(new EventDelegate(this.OnBtnSureClick));

        this.m_txtContent1 = this.m_goCode.transform.FindChild("Content1").GetComponent<UILabel>();
        this.m_txtContent1.text = CConfig.CString.FormatStr("strBagCodeContent1");
        this.m_txtContent2 = this.m_goCode.transform.FindChild("Content2").GetComponent<UILabel>();
        this.m_txtContent2.text = CConfig.CString.FormatStr("strBagCodeContent2");
        this.m_inputCode = this.m_goCode.transform.FindChild("Input").GetComponent<UIInput>();

        this.m_txtItemName = this.m_goSend.transform.FindChild("ItemName").GetComponent<UILabel>();
        this.m_item = this.m_goSendCenter.transform.FindChild("UICommonItem").GetComponent<UICommonItem>();

        this.m_txtItemNum = this.m_goSendCenter.transform.FindChild("ItemNum").GetComponent<UILabel>();
        this.m_btnDel = this.m_goSendCenter.transform.FindChild("ItemNum/BtnDel").GetComponent<ExButton>();
        this.m_btnDel.onClick.Add(new EventDelegate(this.OnBtnDelClick));
        Utils.AttachComponentByPath<UISprite>(ref this.m_sprBtnDel, this.m_btnDel.transform);
        this.m_btnAdd = this.m_goSendCenter.transform.FindChild("ItemNum/BtnAdd").GetComponent<ExButton>();
        this.m_btnAdd.onClick.Add(new EventDelegate(this.OnBtnAddClick));
        Utils.AttachComponentByPath<UISprite>(ref this.m_sprBtnAdd, this.m_btnAdd.transform);

        this.m_inputID = this.m_goSendCenter.transform.FindChild("Input").GetComponent<UIInput>();
        // Paired with the UnRegist in OnDestroy, so the handler lives exactly as long as this
        // panel.
        EventDispatcher.GameWorld.Regist("bagGetNickName", this.OnGetNickNameEvent);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("bagGetNickName", this.OnGetNickNameEvent);
    }

    object OnGetNickNameEvent(params object[] objs)
    {
        string nickname = EventDispatcher.GetParamValue<string>(0, objs);
        // Reads m_nItemNum and m_itemConfig at the moment the reply arrives. If the quantity
        // changed while the request was pending, the confirmation shows the new value.
        string strContent = CConfig.CString.FormatStr("strBagSendToSomeone", this.m_nItemNum, this.m_itemConfig.strName, nickname);
        CUIPanelContral.ShowCommonConfirmPanel(1, strContent, this.ConfirmSend);
        return null;
    } 

    void OnBtnCloseClick(GameObject go)
    {
        // Only hides the panel. Quantity, mode and pending ID stay as they are until the next
        // SetData.
        this.gameObject.SetActive(false);
    }

    void ConfirmSendToRequestName()
    {
        int nValue = 0;
        // Input that is not an integer or overflows int, such as "12a", shows the error and sends
        // no request.
        bool bSuc = int.TryParse(this.m_inputID.value, out nValue);
        if (bSuc)
        {
            int nPartnerUin = int.Parse(this.m_inputID.value);
            this.m_strPendingID = this.m_inputID.value;
            //发送消息，请求对方昵称
            CData.item.SendToRequestCharacterNameMsg(nPartnerUin);
        }
        else
        {
            string strIDError = CConfig.CString.FormatStr("strBagSendIDIsError");
            CUIPanelContral.ShowCommonConfirmPanel(1, strIDError);
        }
    }

    /// <summary>
    /// The id sent with the name request is parsed when the player confirms, so edits to the
    /// field while the request was pending do not change the receiver.
    /// </summary>
    void ConfirmSend()
    {
        int nValue = 0;
        // m_strPendingID is null if no name request was made this session, and TryParse then fails
        // into the error branch.
        bool bSuc = int.TryParse(this.m_strPendingID, out nValue);
        if (bSuc)
        {
            int nPartnerUin = int.Parse(this.m_strPendingID);
            // The present is always sent with empty extra info.
            string ExtraInfo = string.Empty;
            //发送消息，发送道具
            CData.item.SendPresentMsg(nPartnerUin, m_itemConfig.nItemID, this.m_nItemNum, ExtraInfo);
        }
        else
        {
            string strIDError = CConfig.CString.FormatStr("strBagSendIDIsError");
            CUIPanelContral.ShowCommonConfirmPanel(1, strIDError);
        }
    }

    void ConfirmFenJie()
    {
        //发送消息 道具分解
        CData.item.DecomposeItemMsg(this.m_itemConfig.nItemID, this.m_nItemNum);
    }
    void OnBtnSureClick()
    {
        if (this.bFenjie == true)
        {
            string strContent = CConfig.CString.FormatStr("strBagFenJieSomeThing", this.m_nItemNum, this.m_itemConfig.strName);
            //背包分解功能弹出“分解确认界面”时，针对可分解物品请确保弹出界面有可生成的水晶碎片数量显示
            CData.item.nDecomposeNum = this.m_nItemNum;
            // The expected fragment count uses integer division by 10, so 25 items gives 2. Both
            // values are stored before the player confirms, so they stay set even if the player
            // cancels.
            CData.item.nNewItemGet = this.m_nItemNum / 10;
            CUIPanelContral.ShowCommonConfirmPanel(1, strContent, this.ConfirmFenJie);
            
        }
        else
        {
            // Send mode needs a non-empty ID and a non-zero quantity. Text like spaces passes this
            // check but fails the integer parse afterwards.
            if (string.IsNullOrEmpty(this.m_inputID.value) || this.m_nItemNum == 0)
            {
                CUIPanelContral.ShowCommonConfirmPanel(1, CConfig.CString.FormatStr("strBagSendIDOrNumNull"));
            }
            else
            {
                this.ConfirmSendToRequestName();
            }
        }
    }

    void OnBtnDelClick()
    {
        // The delete button is disabled once the quantity is no greater than one step. So with
        // step 5 the quantity goes 15, 10, 5 and stops at 5.
        if (this.m_nItemNum > 0)
        {
            this.m_nItemNum -= m_nChangeValue;
            this.SetItemNum();
        }
    }

    void OnBtnAddClick()
    {
        this.m_nItemNum += m_nChangeValue;
        this.SetItemNum();
    }

    void SetItemNum()
    {
        this.m_txtItemNum.text = m_nItemNum.ToString ();
        // Trace with step 5, owned 12, quantity 5: delete is off because 5 > 5 is false, and add
        // is on because 12 > 5 and 12 >= 10. After one add the quantity is 10: delete turns on and
        // add turns off because 12 >= 15 fails.
        this.m_sprBtnDel.color = m_nItemNum > m_nChangeValue ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
        this.m_btnDel.isEnabled = m_nItemNum > m_nChangeValue ? true : false;
        // Add also needs the owned count to exceed one step, so owning exactly one step disables
        // it even when the quantity is below that step.
        this.m_sprBtnAdd.color = m_nOwnNum > m_nChangeValue && m_nOwnNum >= m_nItemNum + m_nChangeValue ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
        this.m_btnAdd.isEnabled = m_nOwnNum > m_nChangeValue && m_nOwnNum >= m_nItemNum + m_nChangeValue ? true : false;
    }

    public void SetData(CItemUnitData itemData ,bool IsFenJie = false)
    {
        this.m_goSendCenter.transform.localPosition = IsFenJie ? m_pos2 : m_pos1;
        // The receiver ID input exists only in send mode.
        Utils.SetActiveSafety(this.m_inputID.gameObject, !IsFenJie);

        bFenjie = IsFenJie;
        // Both inputs are cleared on every open, so a new ID must be typed each time.
        this.m_inputCode.value = string.Empty;
        this.m_inputID.value = string.Empty;

        if (IsFenJie)
        {
            var decomposeItem = CConfig.XMLDecompose.GetDecomposeConfigByItemID(itemData.nItemID);
            if (decomposeItem != null)
            {
                m_nChangeValue = decomposeItem.nItemNum;
                CData.item.decomposeInfo = decomposeItem;
            }
        }
        else
        {
            var item = CConfig.XMLItem.GetSingleItem(itemData.nItemID);
            if (item != null)
            {
                m_nChangeValue = item.nCanSendLimit;
            }
        }
        this.m_nOwnNum = CData.item.GetBagItemNum(itemData.nItemID);
        // The starting quantity is the smaller of the owned count and one step. With step 5 and 3
        // owned it starts at 3.
        if (m_nOwnNum >= m_nChangeValue)
        {
            m_nItemNum = m_nChangeValue;
        }
        else
        {
            m_nItemNum = m_nOwnNum;
        }
        this.m_itemConfig = itemData;
        // Passes an amount of 0 so the icon shows no count. The chosen quantity appears in
        // m_txtItemNum instead.
        this.m_item.SetData(itemData.nItemID, 0, false,true);
        if (itemData != null)
        {
            this.m_txtItemName.text = itemData.strName;
            this.SetItemNum();
        }
    }
}
