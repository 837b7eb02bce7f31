/*
 * Lets the player choose how many of one item to exchange and sends the request. ExchangePanel
 * calls SetData and then activates the object, and Start runs on that first activation to wire the
 * buttons and show the icon for the id already stored. The + and - buttons change a counter, and
 * the exchange button sends it with the item id before hiding the dialog.
 */
using UnityEngine;
using Network;

public class ExchangeQuantityPanel : MonoBehaviour
{
    private ExButton m_btnClose;

    private ExButton m_btnExchange;

    private UICommonItem m_item;

    private UILabel m_txtItemNum;

    /// <summary>
    /// “-”按钮
    /// </summary>
    private ExButton m_btnDel;

    private UISprite m_sprBtnDel;

    private ExButton m_btnAdd;

    private UISprite m_sprBtnAdd;

    //物品数量
    private int m_nItemNum = 1;

    //物品ID
    private uint m_itemID;


    uint m_numForSingleItem;

    bool m_inited;

    // Use this for initialization
    void Start()
    {
        m_item = transform.FindChild("UICommonItem").GetComponent<UICommonItem>();
        m_txtItemNum = transform.FindChild("ItemNum").GetComponent<UILabel>();
        m_btnDel = transform.FindChild("ItemNum/BtnDel").GetComponent<ExButton>();
        m_btnDel.onClick.Add(new EventDelegate(OnBtnDelClick));
        
        Utils.AttachComponentByPath(ref m_sprBtnDel, m_btnDel.transform);
              
        m_btnAdd = transform.FindChild("ItemNum/BtnAdd").GetComponent<ExButton>();
        m_btnAdd.onClick.Add(new EventDelegate(OnBtnAddClick));
            
        Utils.AttachComponentByPath(ref m_sprBtnAdd, m_btnAdd.transform);

        m_btnClose = transform.transform.FindChild("BtnClose").GetComponent<ExButton>();
        UIEventListener.Get(m_btnClose.gameObject).onClick = OnBtnCloseClick;
        m_btnExchange = transform.FindChild("BtnExchange").GetComponent<ExButton>();
        m_btnExchange.onClick.Add(new EventDelegate(OnBtnExchange));

        SetItemNum();

        m_item.SetData((int)m_itemID, 0);
    }	
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 兑换道具
    /// </summary>
    private void OnBtnExchange()
    {
        CData.item.SendExchangeTicketMsg(m_itemID, (uint)m_nItemNum);
        // Hides right after sending, without waiting for a reply.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    /// <param name="go"></param>
    private void OnBtnCloseClick(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// 点击“+”按钮
    /// </summary>
    private void OnBtnAddClick()
    {
        ++m_nItemNum;
        SetItemNum();
    }

    /// <summary>
    /// 点击“-”按钮
    /// </summary>
    private void OnBtnDelClick()
    {
        if (m_nItemNum > 0)
        {
            --m_nItemNum;
            SetItemNum();
        }
    }

    private void SetItemNum()
    {
        m_txtItemNum.text = m_nItemNum.ToString();
    }

    public void SetData(uint itemID, uint numForSingleItem)
    {
        m_itemID = itemID;
        m_numForSingleItem = numForSingleItem;
        // m_item is null until Start has run, so on the first opening Start sets the icon instead;
        // later calls update it directly.
        if (m_item != null)
        {
            m_item.SetData((int)m_itemID, 0);
        }
    }

}
