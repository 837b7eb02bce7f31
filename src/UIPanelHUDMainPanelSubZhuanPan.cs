/*
 * Shows wheel reward tips over the four seats. The parent component binds four items
 * (Tip1..Tip4/Here), hides them, and routes each gold or bullet reward to the item for that seat
 * as seen on this client. When CData.fight.m_bOpposite is set, seat indices are rotated by two.
 * Each item shows either a gold number or a bullet icon with its name, then hides itself and its
 * effect object when its three-second timer runs out.
 */
using UnityEngine;

public class FightHUDMainPanelSubZhuanPan : MonoBehaviour
{
    /// <summary>
    /// One tip per seat; indices 0..3 match the children Tip1..Tip4.
    /// </summary>
    private FightHUDMainPanelSubZhuanPanItem[] uiSubItem = new FightHUDMainPanelSubZhuanPanItem[4];

    void Awake()
    {
        for (int i = 0; i < 4; ++i)
        {
            Utils.AttachComponentByPath<FightHUDMainPanelSubZhuanPanItem>(ref uiSubItem[i], transform, string.Format("Tip{0:d}/Here", i + 1), false, true);
            Utils.SetActiveSafety(uiSubItem[i], false);
        }
    }

    public void UpdateAwardGold(byte ucPos, uint unGoldNum)
    {
        // Seats outside the four items are ignored.
        if (ucPos < 0 || ucPos >= uiSubItem.Length)
            return;

        byte oppositePos = GetOppositePos(ucPos);
        if (oppositePos < 0 || oppositePos >= uiSubItem.Length)
            return;

        // The container is activated too, because an item inside an inactive container neither
        // shows nor runs Update.
        Utils.SetActiveSafety(gameObject, true);
        uiSubItem[oppositePos].UpdateGold(unGoldNum);
    }

    public void UpdateAwardBullet(byte ucPos, int nBulletID)
    {
        if (ucPos < 0 || ucPos >= uiSubItem.Length)
            return;

        byte oppositePos = GetOppositePos(ucPos);
        if (oppositePos < 0 || oppositePos >= uiSubItem.Length)
            return;

        Utils.SetActiveSafety(gameObject, true);
        uiSubItem[oppositePos].UpdateBullet(nBulletID, ucPos);
    }

    private byte GetOppositePos(byte nPos)
    {
        // When the view is not flipped the seat is kept; when flipped, 2 is added modulo 4, so
        // 0→2, 1→3, 2→0 and 3→1.
        if (CData.fight.m_bOpposite == false)
            return nPos;
        else
            return (byte)(((int)nPos + 2) % 4);
    }
}

public class FightHUDMainPanelSubZhuanPanItem : MonoBehaviour
{
    /// <summary>
    /// Seconds a tip stays visible after each update; a new reward restarts the count.
    /// </summary>
    private const float TIP_SHOW_TIME = 3f;
    private GameObject goTip;
    private UILabel m_label;
    private UITexture m_textureItem;
    private UITexture m_textureName;
    private CTimer timer = new CTimer();

    void Awake()
    {
        Utils.AttachGameObjectByPath(ref goTip, transform, "UI_ZhuanPan", false, true);
        Utils.AttachComponentByPath<UILabel>(ref m_label, transform, "Label", false, true);
        Utils.AttachComponentByPath<UITexture>(ref m_textureItem, transform, "TextureItem", false, true);
        Utils.AttachComponentByPath<UITexture>(ref m_textureName, transform, "TextureItem/TextureName", false, true);
    }

    void Update()
    {
        // Polled every frame while the item is active; once the timer started by the last update
        // runs out, the effect and the item are hidden.
        if (timer.TimeOver())
        {
            Utils.SetActiveSafety(goTip, false);
            Utils.SetActiveSafety(gameObject, false);
        }
    }

    /// <summary>
    /// Gold mode shows the number label and hides the item icon with alpha, and it restarts the
    /// display timer.
    /// </summary>
    public void UpdateGold(uint nGoldNum)
    {
        Utils.SetActiveSafety(gameObject, true);

        if (m_label != null)
        {
            m_label.alpha = 1;
            m_label.text = string.Format("{0:d}", (int)nGoldNum);
        }

        if (m_textureItem != null)
        {
            m_textureItem.alpha = 0;
        }

        Utils.SetActiveSafety(goTip, true);
        timer.Startup(TIP_SHOW_TIME);
    }

    /// <summary>
    /// Bullet mode is the inverse of gold mode: the label is hidden, and the icon and bullet name
    /// textures are loaded for nBulletID.
    /// </summary>
    public void UpdateBullet(int nBulletID, byte ucPos)
    {
        Utils.SetActiveSafety(gameObject, true);

        if (m_label != null)
        {
            m_label.alpha = 0;
        }

        if (m_textureItem != null)
        {
            m_textureItem.alpha = 1;
            CResManager.singleton.LoadItemUIRes(m_textureItem, nBulletID, string.Empty, false);// 加载道具
            CResManager.singleton.LoadBulletNameUIRes(m_textureName, nBulletID, string.Empty, false, true);
        }

        Utils.SetActiveSafety(goTip, true);
        timer.Startup(TIP_SHOW_TIME);

        // ucPos is the raw seat before rotation, so the sound plays only when the reward belongs
        // to this client's own table position.
        if (CData.fight.m_ucRoomTablePos == ucPos)
            CSoundManager.singleton.PlayEffect("by_timeout");
    }
}
