/*
 * Shows queued fight messages one at a time in a banner. With type BROADCAST it drains the server
 * notice queue in CData.fight, and with TRUMPET it drains the player chat queue. Update calls
 * ShowMsg once the countdown set by the previous message has run out. ShowBroadCast either scrolls
 * text that is too long for the background or shows it still, and Loom scheduling then hides the
 * banner.
 */
using System;
using UnityEngine;
using MyExtensionMethod;

public class FightHUDMainPanelSubBroadcast : MonoBehaviour
{
    public BroadCastType type = BroadCastType.BROADCAST;

    private UIWidget m_msg;
    private UILabel m_title;
    private UILabel m_text;
    private UIWidget m_vip;
    private UILabel m_vipNum;
    private UIPanel m_panel;
    private CenterObject m_center;
    private TweenPosition m_sprite;
    private GameObject m_bg;                        //文本节点
    private UISprite m_TextBg;
    private Vector3 m_spritePosition;
    /// <summary>
    /// These are the seconds the scroll tween runs and the seconds a short message stays up. Each
    /// also becomes the countdown for its message.
    /// </summary>
    private float scrolltime = 10f;
    private float statictime = 4f;
    /// <summary>
    /// Each instance keeps its own countdown and subtracts deltaTime from it every frame.
    /// </summary>
    private float countdown;
    private System.Action showMsgAction;

    private void FindObject(Transform tr)
    {
        tr.Find(ref m_msg, "Msg");
        tr.Find(ref m_bg, "Msg/Bg");
        tr.Find(ref m_title, "Msg/Panel/Sprite/Title");
        tr.Find(ref m_text, "Msg/Panel/Sprite/Text");
        tr.Find(ref m_vip, "Msg/Panel/Sprite/Vip");
        tr.Find(ref m_vipNum, "Msg/Panel/Sprite/Vip/Num");
        tr.Find(ref m_panel, "Msg/Panel");
        tr.Find(ref m_sprite, "Msg/Panel/Sprite");
        tr.Find(ref m_TextBg, "Msg/TextBg");
    }

    private void Awake()
    {
        this.showMsgAction = new System.Action(ShowMsg);
        this.FindObject(this.transform);
        this.m_msg.cachedGameObject.SetActive(false);
        // Raises the message panel's depth by 50, so it draws in front of NGUI panels with a lower
        // depth.
        this.m_panel.depth += 50;
        // The sprite's starting position is restored before every message, so each scroll begins
        // from the same place.
        this.m_spritePosition = this.m_sprite.transform.localPosition;
        EventDispatcher.GameWorld.Regist("broadcast_message", this.OnBroadcastMsg);
    }

    private void Update()
    {
        countdown -= Time.deltaTime;
        // Each instance polls its own queue, and only after the previous message's time has run out.
        if ((type == BroadCastType.BROADCAST ? CData.fight.HasBroadcastMsg() : CData.fight.HasTrumpetMsg()) && countdown < 0) {
            this.ShowMsg ();
		}
    }

    private void OnDestroy()
    {
        Loom.Remove(new System.Action(ShowMsg));
        Loom.Remove(new System.Action(HideMsg));
        EventDispatcher.GameWorld.UnRegist("broadcast_message", this.OnBroadcastMsg);
    }

    public enum BroadCastType
    {
        TRUMPET = 0,
        BROADCAST = 1,
    }

    private object OnBroadcastMsg(params object[] objs)
    {
        return null;
    }

    private void ShowMsg()
    {
        if (this.type == BroadCastType.BROADCAST && CData.fight.HasBroadcastMsg()) {
			Network.stBullNotice msg = CData.fight.GetBroadcastMsg ();
			this.m_title.text = CConfig.CString.GetStr ("broadcast_title") + ":";
			this.m_text.text = msg.strContent;
			this.ShowBroadCast (msg);
		}
        if(this.type == BroadCastType.TRUMPET && CData.fight.HasTrumpetMsg())
        {
            Network.stSyncCurPlayerMessageInfo msg = CData.fight.GetTrumpetMsg();
            this.m_title.text = string.Empty;
            // NGUI color markup makes the sender name yellow. The same string is wrapped in a
            // notice so that chat messages also go through ShowBroadCast.
            this.m_text.text = "[ffff00]" + msg.name + "[-] : " + msg.content;
            Network.stBullNotice broadMsg = new Network.stBullNotice();
            broadMsg.strContent = "[ffff00]" + msg.name + "[-] : " + msg.content;
            // The casts to byte keep only the low eight bits of a larger level.
            broadMsg.ucVipType = (byte)msg.vipLevel;
            broadMsg.ucPlatformVipLev = (byte)msg.platformVipLevel;
            this.ShowBroadCast(broadMsg);
        }
	}

	public void ShowBroadCast(Network.stBullNotice msg)
    {
        Vector2 size = this.m_text.GetLabelSize(msg.strContent);
        // The label's measured size is reduced to its diagonal length. That length is compared
        // with the background width to choose between scrolling and a static display.
        float length = size.magnitude;
        // Resetting the position and disabling the tween stop any scroll left over from a previous
        // message before the new one starts.
        this.m_sprite.transform.localPosition = this.m_spritePosition;
        this.m_sprite.transform.GetComponent<TweenPosition>().enabled = false;
        if (msg.ucVipType > 0)
        {
            m_vipNum.text = msg.ucVipType.ToString();
            m_vip.cachedGameObject.SetActive(true);
        }else
        {
            m_vip.cachedGameObject.SetActive(false);
        }
        
        this.m_msg.cachedGameObject.SetActive (true);
        Loom.Remove(showMsgAction);
        if (length > this.m_TextBg.localSize.x) {
            // The tween ends to the left at the combined width of the text, title and VIP badge
            // plus 100, so the whole line leaves the panel. For widths 600, 80 and 40 it ends at x
            // -820.
            float position = this.m_text.localSize.x + this.m_title.localSize.x + this.m_vip.localSize.x + 100;
			TweenPosition.Begin (this.m_sprite.gameObject, this.scrolltime, new Vector3 (-position, 0f, 0f));
			this.m_sprite.PlayForward ();
            EventDelegate.Add(this.m_sprite.onFinished, new EventDelegate.Callback (MoveFinished));
			// The countdown matches the display time, so Update does not take the next message
			// before this one finishes.
			countdown = this.scrolltime;
		} else {
			Loom.Run (showMsgAction, Loom.OptType.OnceLast, this.statictime).OnComplete(new System.Action(HideMsg)).Apply(false, string.Empty);
			countdown = this.statictime;
		}
    }

	private void MoveFinished()
	{
		Loom.Remove(showMsgAction);
		// Makes the same Loom call as a static message but with 1 instead of statictime, again
		// ending in HideMsg.
		Loom.Run (showMsgAction, Loom.OptType.OnceLast, 1f).OnComplete(new System.Action(HideMsg)).Apply(false, string.Empty);
	}

	private void HideMsg()
	{
		this.m_msg.cachedGameObject.SetActive (false);
	}
}
