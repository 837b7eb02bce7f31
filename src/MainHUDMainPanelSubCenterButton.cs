/*
 * One slot of a four-place carousel of room buttons. Place 1 is the centre: white, full scale,
 * effect shown and stop texture hidden. Places 0, 2 and 3 are grey, scaled to 0.85 and show the
 * stop texture. Init maps the starting place to a room type, sets the lock badge and last-entered
 * flag, then applies the place. Drags and side clicks dispatch "mainHudCenterButtonMove"; MoveAct
 * takes a move value, steps the place by one with wrap-around and tweens the button to that
 * place's position. Only a click in the centre place tries to enter a room.
 */
using UnityEngine;

public class MainHUDMainPanelSubCenterButton : MonoBehaviour {

    /// <summary>
    /// Local positions per place; place 1 is the centre slot and sits lower (y 0) than the others
    /// (y 34).
    /// </summary>
    Vector3 nPos3 = new Vector3(1015, 34, 0);
    Vector3 nPos4 = new Vector3(1317, 34, 0);
    Vector3 nPos0 = new Vector3(80, 34, 0);
    Vector3 nPos1 = new Vector3(397, 0, 0);
    Vector3 nPos2 = new Vector3(714, 34, 0);
    static int PLACE_0 =0;
    static int PLACE_1 =1;
    static int PLACE_2 =2;
    static int PLACE_3 =3;
    static int PLACE_4 =4;

    /// <summary>
    /// Drags of 20 pixels or less are treated as taps and send no move event.
    /// </summary>
    static int nMoveMinValue = 20;

    /// <summary>
    /// Stays 0 until Init runs, so Awake always paints the background grey.
    /// </summary>
    int nPlace = PLACE_0;
    UITexture sprBtnBg;
    ExButton btn;

    UISprite sprLoginFlag;
    UISprite sprLock;
    Vector3 mNowPos;
    Vector3 mLastPos;

    UITexture stopTexture;
    GameObject goEffect;


    /// <summary>
    /// Gun bet or battery level needed to unlock this room; 0 means no lock requirement was found.
    /// </summary>
    int nLockNum = 0;
    int nRoomType = 0;

    /// <summary>
    /// Set by SetLastLoginFlag when this button's room matches the room the player last entered; it
    /// is never reset to false.
    /// </summary>
    public bool bLastEnter = false;

	// Use this for initialization
	void Awake () 
    {
        sprBtnBg = base.transform.FindChild("Texture").GetComponent<UITexture>();
        if (PLACE_0 == nPlace || PLACE_2 == nPlace || PLACE_3 == nPlace || PLACE_4 == nPlace)
        {
            sprBtnBg.color = Color.gray;
        }
        else
        {
            sprBtnBg.color = Color.white;
        }

        btn = GetComponent<ExButton>();
        btn.onClick.Add(new EventDelegate(OnBtnClick));
        btn.SetBtnTypeToMainHud();

        sprLoginFlag = base.transform.FindChild("Panel/SprLoginFlag").GetComponent<UISprite>();
        sprLock = base.transform.FindChild("Panel/Lock").GetComponent<UISprite>();

        Utils.AttachComponentByPath<UITexture>(ref stopTexture, transform, "StopTexture", false, true);
        Utils.AttachGameObjectByPath(ref goEffect, transform, "GoEffect", false, true);
	}

    void OnPress(bool press)
    {
        if (press)
        {
            mNowPos = Input.mousePosition;
        }
        else
        {
            mLastPos = Input.mousePosition;
            // Start minus end, so a leftward drag gives a positive value. For example, press at x
            // 600 and release at 450 gives 150, which is over 20 and is sent.
            float move = mNowPos.x - mLastPos.x;
            if (Mathf.Abs(move) > nMoveMinValue)
            {
                EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", move);
            }
        }
    }


    void OnBtnClick()
    {
        // Side buttons send move values that bring them to the centre under MoveAct's rule: here
        // -1 raises place 0 to 1.
        if (nPlace == PLACE_0)
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove",-1.0f);
        }
        else if (nPlace == PLACE_1)
        {
            // A lock requirement blocks entry first and shows the needed level in a confirm panel.
            if (nLockNum > 0)
            {
                string strTxt = CConfig.CString.FormatStr("strHudBatteryNotSatisfied", nLockNum);
                CUIPanelContral.ShowCommonConfirmPanel(1, strTxt, null, null, null, true);
            }
            else
            {
                // A positive return is treated as a money shortfall and shown to the player
                // instead of entering.
                int nNeedMoney = CData.playerInfo.GetEnterNeedMoney(nRoomType);
                if (nNeedMoney > 0)
                {
                    string strTxt = CConfig.CString.FormatStr("strHudMoneyNotSatisfied", nNeedMoney);
                    CUIPanelContral.ShowCommonConfirmPanel(1, strTxt, null, null, null, true);
                }
                else
                {
                    if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_CHUJI)
                    {
                        // The beginner button goes to the CHUJI room only when the player's gun
                        // bet is above the newbie limit; otherwise it goes to XINSHOU.
                        if (CData.playerInfo.unGunBetValue > CConfig.XMLRoom.GetNewbieRoomBatteryLimit())
                        {
                            CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_CHUJI);
                        }
                        else
                        {
                            CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_XINSHOU);
                        }
                    }
                    else if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHONGJI)
                    {
                        CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_ZHONGJI);
                    }
                    else if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_YINGLONG)
                    {
                        CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_YINGLONG);
                    }
                    else if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHANGYU)
                    {
                        CData.playerInfo.QueryLoginRoomServer(CommonDefine.ROOM_TYPE.ROOM_ZHANGYU);
                    }
                    else
                    {
                        //竞技场
                        CUIPanelContral.ShowAthleticsCenterPanel();
                    }
                }
            }
        }
        else if (nPlace == PLACE_2)
        {
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1.0f);
        }
        else if (nPlace == PLACE_3)
        {
            // Two events at +1 each step place 3 down to 2 and then to 1, the centre.
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1.0f);
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", 1.0f);
        }
    }


    /// <summary>
    /// A positive move lowers the place and a negative one raises it; zero leaves it unchanged. The
    /// result wraps inside 0..3: from 0, a move of +1 gives -1, which becomes 3.
    /// </summary>
    void SetBtnPlace(float xMove)
    {
        if (xMove > 0)
        {
            // Goes through the property setter, which may first see an out-of-range value such as
            // -1 or 4.
            place -= 1;
        }
        else if (xMove < 0)
        {
            place += 1;
        }

        // The wrap writes the field directly and skips the setter. That is harmless because the
        // wrapped values 3 and 0 look the same as -1 and 4: grey, stop texture shown.
        if (nPlace < PLACE_0)
        {
            nPlace = PLACE_3;
        }
        if (nPlace > PLACE_3)
        {
            nPlace = PLACE_0;
        }
    }

    /// <summary>
    /// The setter keeps the background colour, stop texture and effect in step with whether the
    /// place is the centre.
    /// </summary>
    int place
    {
        get
        {
            return nPlace;
        }
        set
        {
            nPlace = value;
            if (nPlace == PLACE_1)
            {
                sprBtnBg.color = Color.white;
            }
            else
            {
                sprBtnBg.color = Color.gray;
            }

            // Dereferences stopTexture's GameObject, so a button without a "StopTexture" child
            // would fail here.
            Utils.SetActiveSafety(stopTexture.gameObject, nPlace != PLACE_1);
            Utils.SetActiveSafety(goEffect, nPlace == PLACE_1);
        }
    }

    /// <summary>
    /// Steps the place, then tweens the local position over 0.5 s while the scale changes at once.
    /// The centre uses scale 1.0 and every other place 0.85.
    /// </summary>
    public void MoveAct(float xMove)
    {
        SetBtnPlace(xMove);

        float scaleValue = 0.85f;
        // Stays at the origin only if the place is outside 0..3, which SetBtnPlace's wrap
        // prevents.
        Vector3 pos = new Vector3();
        if (nPlace == PLACE_0)
        {
            pos = nPos0;
        }
        else if (nPlace == PLACE_1)
        {
            scaleValue = 1.0f;
            pos = nPos1;
        }
        else if (nPlace == PLACE_2)
        {
            pos = nPos2;
        }
        else if (nPlace == PLACE_3)
        {
            pos = nPos3;
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "islocal", true, "time", 0.5f));

        transform.localScale = new Vector3(scaleValue, scaleValue, 1);

    }

    void SetLastLoginFlag()
    {
        // A last-entered type of 0 or below matches no room.
        int lastEnterType = (int)CData.playerInfo.unLastEnterRoomType;
        if (lastEnterType > 0)
        {
            // Matches by room: the CHUJI button accepts XINSHOU or CHUJI. ZHONGJI, ZHANGYU and
            // YINGLONG need an exact match. TIANTI accepts any type other than the five ordinary
            // room types.
            if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_CHUJI &&
                (lastEnterType == (int)CommonDefine.ROOM_TYPE.ROOM_XINSHOU ||
                lastEnterType == (int)CommonDefine.ROOM_TYPE.ROOM_CHUJI) ||
                nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHONGJI &&
                lastEnterType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHONGJI || 
                nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_TIANTI &&
                lastEnterType != (int)CommonDefine.ROOM_TYPE.ROOM_XINSHOU &&
                lastEnterType != (int)CommonDefine.ROOM_TYPE.ROOM_CHUJI &&
                lastEnterType != (int)CommonDefine.ROOM_TYPE.ROOM_ZHONGJI &&
                lastEnterType != (int)CommonDefine.ROOM_TYPE.ROOM_YINGLONG &&
                lastEnterType != (int)CommonDefine.ROOM_TYPE.ROOM_ZHANGYU ||            
                nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHANGYU && 
                lastEnterType == (int)CommonDefine.ROOM_TYPE.ROOM_ZHANGYU ||
                nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_YINGLONG &&
                lastEnterType == (int)CommonDefine.ROOM_TYPE.ROOM_YINGLONG
                )
            {
                bLastEnter = true;
            }
        }

        // The login flag sprite is hidden in every case; only bLastEnter records the match.
        Utils.SetActiveSafety(sprLoginFlag.gameObject, false);

    }


    void SetLockFlag(bool bLock)
    {
        if (bLock)
        {
            // The TIANTI lock comes from the config unit's nData1 and applies only while the
            // player's gun bet is below it. If the config is missing or the bet already meets it,
            // nLockNum keeps its previous value.
            if (nRoomType == (int)CommonDefine.ROOM_TYPE.ROOM_TIANTI)
            {
                CConfigUnitConfig configUnitConfig = CConfig.Config.GetConfigUnit(CConfigConfig.JINGJI_LOCK_ID);
                if (configUnitConfig != null)
                {
                    if (CData.playerInfo.unGunBetValue < configUnitConfig.nData1)
                    {
                        nLockNum = configUnitConfig.nData1;
                    }
                }
            }
            else
            {
                nLockNum = CData.playerInfo.GetLockBattery(nRoomType);
            }
        }

        if (bLock)
        {
            sprLock.transform.gameObject.SetActive(true);
        }
        else
        {
            sprLock.transform.gameObject.SetActive(false);
        }

        // The badge sprite name is "cvd" followed by the lock number; an unlocked button clears
        // the name.
        sprLock.spriteName = !bLock ? string.Empty : "cvd" + nLockNum;

        SetLastLoginFlag();
    }


    /// <summary>
    /// The parameter shadows the nPlace field; the field keeps its old value until the place setter
    /// runs at the end.
    /// </summary>
    public void Init(int nPlace)
    {
        if (nPlace == PLACE_0)
        {
            nRoomType = (int)CommonDefine.ROOM_TYPE.ROOM_TIANTI;
        }
        else if (nPlace == PLACE_1)
        {
            nRoomType = (int)CommonDefine.ROOM_TYPE.ROOM_CHUJI;
        }
        else if (nPlace == PLACE_2)
        {
            nRoomType = (int)CommonDefine.ROOM_TYPE.ROOM_ZHONGJI;
        }
        else if (nPlace == PLACE_3)
        {
            nRoomType = (int)CommonDefine.ROOM_TYPE.ROOM_ZHANGYU;
        }
        // Every button that does not start at the centre gets a computed lock requirement; the
        // centre button is left unlocked.
        SetLockFlag(nPlace != PLACE_1);
        // Runs after SetLockFlag so the colour, stop texture and effect match the starting place.
        place = nPlace;
    }

}
