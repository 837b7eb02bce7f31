/*
 * Shows an item slot made of an icon texture, loaded by item type ID, and an amount label found
 * under the same transform. SetData stores the ID, the amount and the display flags, then loads
 * the icon and refreshes the label. UpdateAmount can later change only the count, and it reuses
 * the flags that SetData last stored. Awake must run first so that the child widgets are found.
 */
using UnityEngine;

public class UICommonItem : MonoBehaviour
{
    private UITexture m_textureItemIcon;
    private UILabel m_txtNum;
    private UISprite m_sprBg;
    [SerializeField]
    private int m_nItemTypeID;
    [SerializeField]
    private int m_nItemAmount;
    /// <summary>
    /// When false, an amount of 0 leaves the label empty instead of showing 0.
    /// </summary>
    private bool m_bShowZero;
    /// <summary>
    /// Chooses Utils.NumberToString formatting over plain ToString for the count.
    /// </summary>
    private bool m_bNumberToString = true;

    public int nItemTypeID
    {
        get
        {
            return this.m_nItemTypeID;
        }
    }

    public int nItemAmount
    {
        get
        {
            return this.m_nItemAmount;
        }
    }

    private void Awake()
    {
        Utils.AttachComponentByPath<UITexture>(ref this.m_textureItemIcon, base.transform, "Icon", false, false);
        Utils.AttachComponentByPath<UILabel>(ref this.m_txtNum, base.transform, "Num", false, false);
        this.m_sprBg = base.transform.GetComponent<UISprite>();
    }

    public bool IsGray
    {
        set
        {
            // Gray is drawn as black tint; the background sprite is optional, and the icon
            // is expected to exist since it is not null-checked here.
            if (this.m_sprBg != null)
            {
                this.m_sprBg.color = !value ? Color.white : Color.black;
            }
            this.m_textureItemIcon.color = !value ? Color.white : Color.black;
        }
    }

    private void SetItemIcon(int nLookFace)
    {
        if (this.m_textureItemIcon == null)
        {
            return;
        }
        // Clears the previous texture before the resource manager loads the icon for this ID.
        this.m_textureItemIcon.mainTexture = null;
        CResManager.singleton.LoadItemUIRes(this.m_textureItemIcon, nLookFace, string.Empty, false, false);
    }

    public void SetData(int nItemTypeID, int nAmount, bool bShowZero = false, bool bNumberToString = true)
    {
        this.m_nItemTypeID = nItemTypeID;
        this.m_nItemAmount = nAmount;
        this.m_bShowZero = bShowZero;
        this.m_bNumberToString = bNumberToString;
        // The item type ID itself is passed to the icon loader as its look-face ID.
        this.SetItemIcon(this.m_nItemTypeID);
        this.UpdateAmount(this.m_nItemAmount);
    }

    public void UpdateAmount(int nAmount)
    {
        this.m_nItemAmount = nAmount;
        if (this.m_txtNum != null)
        {
            if (this.m_bNumberToString)
            {
                // For example, an amount of 0 with m_bShowZero false gives an empty label, while 0
                // with m_bShowZero true is formatted like any other amount.
                this.m_txtNum.text = ((this.m_nItemAmount == 0 && !this.m_bShowZero) ? string.Empty : Utils.NumberToString(this.m_nItemAmount, false, false));
            }
            else
            {
                this.m_txtNum.text = ((this.m_nItemAmount == 0 && !this.m_bShowZero) ? string.Empty : this.m_nItemAmount.ToString());
            }
        }
    }
}
