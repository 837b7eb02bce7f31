/*
 * Drives one cell of the bag grid, which wraps a UICommonItem. Awake caches the child widgets and
 * wires the cell's button to dispatch "bagSelectItem" with whatever item the cell currently holds.
 * It must run before SetData, since SetData uses those cached widgets. SetData binds an item,
 * shows the buy icon when the bag holds none of it, and for equipment shows the equipped marker
 * instead of a count. UpdateData and UpdateEquipedFlag later refresh the count and the marker
 * without rebinding the item.
 */
using UnityEngine;

public class BagPanelSubItem : MonoBehaviour
{
    private ExButton button;
    private UISprite sprBuy;
    private UICommonItem commItem;
    public CItemUnitData itemConfig = null;
    private GameObject goEffectLight;
    private UISprite sprEquiped;

    void Awake()
    {
        this.button = this.transform.FindChild("UICommonItem").GetComponent<ExButton>();
        this.button.SetBtnType(ExButton.BtnType.Custom, "by_com_choose_prop");
        this.button.onClick.Add(new EventDelegate(this.OnButtonClick));
        this.sprBuy = this.transform.FindChild("sprBuy").GetComponent<UISprite>();
        this.commItem = this.transform.FindChild("UICommonItem").GetComponent<UICommonItem>();
        Utils.AttachGameObjectByPath(ref this.goEffectLight, this.transform, "UICommonItem/UI_TuBiao");
        Utils.AttachComponentByPath<UISprite>(ref this.sprEquiped, this.transform, "sprEquiped");
    }

    private void OnButtonClick()
    {
        // Sends the item stored by the last SetData, and null if SetData has not run yet.
        EventDispatcher.GameWorld.DispatchEvent("bagSelectItem", this.itemConfig);
    }
    public void SetData(CItemUnitData item,bool bShowEffect)
    {
        this.itemConfig = item;
        int num = CData.item.GetBagItemNum(item.nItemID);
        //如果并没有拥有该道具则显示"购买"图标
        this.sprBuy.alpha =((num != 0) ? 0: 1);
        this.UpdateEffect(bShowEffect);
        if (item.bEquip)
        {
            // Equipment passes an amount of 0, so no stack count is drawn. The marker shows only
            // when unIsEquiped is exactly 1.
            this.commItem.SetData(item.nItemID, 0, false,true);
            Utils.SetActiveSafety(this.sprEquiped.gameObject, item.unIsEquiped == 1u);
        }
        else
        {
            this.commItem.SetData(item.nItemID,num, false,true);
            Utils.SetActiveSafety(this.sprEquiped.gameObject, false);
        }
    }

    public void UpdateData(int nNum)
    {
        // Uses the same rule as SetData, but applies it to the count the caller passes instead of
        // querying the bag again.
        this.sprBuy.alpha = nNum == 0 ? 1 : 0;
        this.commItem.UpdateAmount(nNum);
    }

    public void UpdateEffect(bool bShowEffect)
    {
        this.goEffectLight.SetActive(bShowEffect);
    }

    public void UpdateEquipedFlag(int nID)
    {
        if (this.itemConfig.bEquip)
        {
            // Compares against nID, not nItemID. The flag is written into the CItemUnitData object
            // passed to SetData, so whoever holds that object sees the change.
            if (nID == this.itemConfig.nID)
            {
                this.itemConfig.unIsEquiped = 1;
                Utils.SetActiveSafety(this.sprEquiped.gameObject, true);
            }
            else
            {
                this.itemConfig.unIsEquiped = 0;
                Utils.SetActiveSafety(this.sprEquiped.gameObject, false);
            }
        }
    }
}
