/*
 * Runs the cannons for up to four seats (indices 0–3) and the bullets they fire, keeping live
 * bullets in one list and dead ones in a pool that is reused by bullet type. Init must run first:
 * it fills the per-seat viewport positions that cannon placement reads, then creates a cannon for
 * every seat that has role data. Local shots go through SelfControlShoot, which checks gates and a
 * frame-based rate limit, works out an angle from a target fish or the press position, and reports
 * each bullet through CData.fight.Shoot. Other players' shots are replayed from a received angle
 * and shot ID. RunGameFrame expires old bullets every tenth frame and updates the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFightGround
{
    /// <summary>
    /// Angle of the last local non-fen-shen shot, reused when there is no new press and the press
    /// position has not moved.
    /// </summary>
    float m_fAnglesLastShot = 0f;
    /// <summary>
    /// One slot per seat index; null means the seat has no cannon.
    /// </summary>
    CFightCannon[] m_cannon = new CFightCannon[4];
    /// <summary>
    /// Viewport coordinates per seat, set in Init; the halves are swapped when m_bOpposite is set.
    /// </summary>
    Vector3[] m_vPosViewportCannon = new Vector3[4];

    /// <summary>
    /// Pool of dead bullets kept for reuse; GetNewBullet takes entries from it and BulletDead
    /// refills it up to a cap.
    /// </summary>
    List<CFightBullet> m_bulletListWait = new List<CFightBullet>();
    /// <summary>
    /// Bullets in flight; updated each frame and searched by seat and shot ID.
    /// </summary>
    List<CFightBullet> m_bulletList = new List<CFightBullet>();

    /// <summary>
    /// Last press position that produced a fresh angle; comparing against it detects a changed aim
    /// while auto shooting.
    /// </summary>
    Vector3 m_vPosShootPressDownLast = Vector3.zero;

    /// <summary>
    /// Returns the first seat whose cannon is flagged isSelf, or null if none is.
    /// </summary>
    CFightCannon GetSelfControlCannon()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_cannon[i] != null && m_cannon[i].isSelf)
            {
                return m_cannon[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts only the local player's bullets in the live list that are not yet marked dead.
    /// </summary>
    public int GetSelfBulletAmout()
    {
        int nAmount = 0;

        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null && m_bulletList[i].isSelf && !m_bulletList[i].isDead)
            {
                nAmount++;
            }
        }

        return nAmount;
    }

    /// <summary>
    /// Out-of-range indices give null instead of an array exception.
    /// </summary>
    CFightCannon GetCannon(int index)
    {
        if (index < 0 || index >= 4)
        {
            return null;
        }

        return m_cannon[index];
    }

    /// <summary>
    /// Converts the stored viewport point with the main camera; before Init this is the zero
    /// default.
    /// </summary>
    Vector3 GetCannonPos(int index)
    {
        if (index < 0 || index >= 4)
        {
            return Vector3.zero;
        }

        return Camera.main.ViewportToWorldPoint(m_vPosViewportCannon[index]);
    }

    public Vector3 GetCannonViewportPos(int index)
    {
        if (index < 0 || index >= 4)
        {
            return Vector3.zero;
        }

        return m_vPosViewportCannon[index];
    }

    /// <summary>
    /// Callers reach this through CheckAndCreateCannon only when the slot is empty; the new object
    /// is parented to the stage's cannon container and stored in the seat slot.
    /// </summary>
    CFightCannon CreateCannon(int index, int nType)
    {
        if (index < 0 || index >= 4)
        {
            return null;
        }
        
        GameObject obj = new GameObject();
        obj.name = "cannon";
        obj.transform.parent = CFightStage.singleton.cannonContainer.transform;
        // The camera-derived world point is assigned as a position local to the container.
        obj.transform.localPosition = GetCannonPos(index);

        CFightCannon cannon = obj.AddComponent<CFightCannon>();
        cannon.Init(index, nType);
        m_cannon[index] = cannon;

        return cannon;
    }

    /// <summary>
    /// Three outcomes: an empty slot creates a cannon, a matching type returns the existing one,
    /// and a different type changes the type in place so the same GameObject is kept; an
    /// out-of-range index yields null.
    /// </summary>
    public CFightCannon CheckAndCreateCannon(int index, int type)
    {
        CFightCannon cannon = GetCannon(index);

        if (cannon == null)
        {
            return CreateCannon(index, type);
        }
        else if (cannon != null && cannon.type == type)
        {
            return cannon;
        }
        else
        {
            cannon.ChangeType(type);
            return cannon;
        }
    }

    /// <summary>
    /// The cannon is shown only if the room has a role at that seat, so a cannon for an empty seat
    /// can exist but stay hidden.
    /// </summary>
    public void SetCannonControl(int index, int type, bool selfControl)
    {
        CFightCannon cannon = CheckAndCreateCannon(index, type);
        if (selfControl && cannon != null)
        {
            cannon.SetSelfControl();
        }

        if (cannon != null)
        {
            cannon.gameObject.SetActive(CData.fight.IsExistRoomRole((byte)index));
        }
    }

    /// <summary>
    /// Destroys the seat's cannon and then retires every live bullet fired from that seat.
    /// </summary>
    public void ClearCannon(int index)
    {
        if (index < 0 || index >= 4)
        {
            return;
        }

        CFightCannon cannon = m_cannon[index];

        if (cannon == null)
        {
            return;
        }

        cannon.DestroySelf();
        cannon = null;
        m_cannon[index] = null;

        // Matches are gathered first because BulletDead removes items from m_bulletList, which
        // would skip elements if done inside this loop.
        List<CFightBullet> tempList = new List<CFightBullet>();

        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null && m_bulletList[i].ucPos == index)
            {
                tempList.Add(m_bulletList[i]);
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            BulletDead(tempList[i]);
        }
    }

    //frame
    void CheckBulletTimeOut(int gameFrame)
    {
        // Checks only on frames divisible by 10, e.g. frames 0, 10 and 20, not 11.
        if ((gameFrame % 10) == 0)
        {
            // Created only when at least one bullet has timed out, so frames with no expiry
            // allocate nothing.
            List<CFightBullet> tempList = null;

            for (int i = 0; i < m_bulletList.Count; i++)
            {
                if (m_bulletList[i].IsTimeOut())
                {
                    if (tempList == null)
                    {
                        tempList = new List<CFightBullet>();
                    }

                    if (tempList != null)
                    {
                        tempList.Add(m_bulletList[i]);
                    }
                }
            }

            if (tempList != null)
            {
                for (int i = 0; i < tempList.Count; i++)
                {
                    BulletDead(tempList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Reuses the first pooled bullet whose type equals the cannon's bullet ID, otherwise builds a
    /// new one; the caller must add the result to m_bulletList.
    /// </summary>
    CFightBullet GetNewBullet(CFightCannon cannon)
    {
        if (cannon == null)
        {
            return null;
        }

        CFightBullet bullet = null;
        //寻找可用的子弹
        for (int i = 0; i < m_bulletListWait.Count; i++)
        {
            if (m_bulletListWait[i] != null && m_bulletListWait[i].type == cannon.GetBulletID())
            {
                bullet = m_bulletListWait[i];
                break;
            }
        }

        if (bullet != null)
        {
            m_bulletListWait.Remove(bullet);
            // Pooled bullets are only re-initialised; CreateBulletModel runs just for new objects.
            bullet.Init(cannon.GetBulletID(), cannon.hitID, cannon.fHitScale, cannon.isSelf);
        }

        else //没有可用
        {
            GameObject obj = new GameObject();
            obj.name = "bullet";
            obj.transform.parent = CFightStage.singleton.bulletContainer.transform;

            bullet = obj.AddComponent<CFightBullet>();
            bullet.Init(cannon.GetBulletID(), cannon.hitID, cannon.fHitScale, cannon.isSelf);
            bullet.CreateBulletModel();
        }

        return bullet;
    }

    /// <summary>
    /// Removes the bullet from the live list and marks it dead, then pools it or destroys it.
    /// </summary>
    void BulletDead(CFightBullet bullet)
    {
        if (bullet == null)
        {
            return;
        }

        m_bulletList.Remove(bullet);
        bullet.Dead();

        // The test is strictly greater, so with a cap of N the pool can still grow to N+1 before
        // further bullets are destroyed.
        if (m_bulletListWait.Count > (CStageDefine.MAX_BULLET_AMOUNT * 4))
        {
            bullet.DestroyBullet();
        }
        else
        {
            m_bulletListWait.Add(bullet);
        }
    }

    //本地射击
    bool ShootBulletSelf(CFightCannon cannon, bool bShootPressDown, Vector3 posShootPressDown, CFightFish fishTarget1, CFightFish fishTarget2, CFightFish fishTarget3)
    {
        // Frame-based rate limit: with a last shot at frame 100 and a minimum interval of 5, frame
        // 104 is rejected and frame 105 fires.
        if (CFightStage.singleton.gameFrame - CData.fight.GetLastSelfShootFrame() < CStageDefine.MIN_BULLET_SHOOT_INTERVAL_FRAME)
        {
            return false;
        }

        // Recorded before firing, so the interval restarts even if no bullet is produced below.
        CData.fight.SetLastSelfShootFrame(CFightStage.singleton.gameFrame);

        // Normal mode fires one bullet; with either fen shen flag set, one bullet per non-null
        // target, and with no targets nothing fires yet true is still returned.
        if (!cannon.isInFenShen1 && !cannon.isInFenShen2)
        {
            if (fishTarget1 != null)
            {
                float fAngles = CalcRotateAngles(cannon.transform.position, fishTarget1.transform.position);
                ShootBulletSelfSingle(cannon, fAngles, fishTarget1);
                m_fAnglesLastShot = fAngles;
            }
            else
            {
                float fAngles = 0f;

                // A fresh angle is computed on a press or when the press position has moved;
                // otherwise the last angle is repeated.
                if (bShootPressDown || m_vPosShootPressDownLast != posShootPressDown)
                {
                    Vector3 myVector = cannon.transform.position;
                    Vector3 tempVector = Camera.main.WorldToViewportPoint(myVector);

                    Vector3 posViewport = posShootPressDown;
                    // Gives the press point the cannon's viewport depth so it projects back onto
                    // the cannon's depth plane.
                    posViewport.z = tempVector.z;

                    Vector3 posWorld = Camera.main.ViewportToWorldPoint(posViewport);
                    Vector3 posVectorDirection = posWorld - myVector;

                    fAngles = Utils.AngleVector360(posVectorDirection, Camera.main.transform.right);

                    // For an input between 0 and 360 the result lands in [0, 360): e.g. 300 gives
                    // 300-270=30, then 390 % 360 = 30; with m_bOpposite, 90-300=-210, then 150.
                    fAngles = CData.fight.m_bOpposite ? (90f-fAngles) : (fAngles-270f);
                    fAngles += 360f;
                    fAngles %= 360f;

                    m_vPosShootPressDownLast = posShootPressDown;
                }

                else
                {
                    fAngles = m_fAnglesLastShot;
                }

                ShootBulletSelfSingle(cannon, fAngles, null);
                m_fAnglesLastShot = fAngles;
            }
        }

        else
        {
            if (fishTarget1 != null)
            {
                float fAngle1 = CalcRotateAngles(cannon.transform.position, fishTarget1.transform.position);
                ShootBulletSelfFenShen(cannon, fAngle1, 0, fishTarget1);
            }

            if (fishTarget2 != null)
            {
                float fAngle2 = CalcRotateAngles(cannon.transform.position, fishTarget2.transform.position);
                ShootBulletSelfFenShen(cannon, fAngle2, 1, fishTarget2);
            }

            if (fishTarget3 != null)
            {
                float fAngle3 = CalcRotateAngles(cannon.transform.position, fishTarget3.transform.position);
                ShootBulletSelfFenShen(cannon, fAngle3, 2, fishTarget3);
            }
        }

        return true;
    }

    /// <summary>
    /// Same conversion as manual aiming, but the destination is a world position first projected
    /// into the viewport.
    /// </summary>
    float CalcRotateAngles(Vector3 vPosSrc, Vector3 vPosDest)
    {
        float fAngles = 0f;
        Vector3 myVector = vPosSrc;
        Vector3 tempVector = Camera.main.WorldToViewportPoint(myVector);

        Vector3 posViewport = Camera.main.WorldToViewportPoint(vPosDest);
        posViewport.z = tempVector.z;

        Vector3 posWorld = Camera.main.ViewportToWorldPoint(posViewport);
        Vector3 posVectorDirection = posWorld - myVector;

        fAngles = Utils.AngleVector360(posVectorDirection, Camera.main.transform.right);

        fAngles = CData.fight.m_bOpposite ? (90f - fAngles) : (fAngles - 270f);
        fAngles += 360f;
        fAngles %= 360f;

        return fAngles;
    }

    /// <summary>
    /// nIndex 0–2 selects the fen shen barrel and is also sent to Shoot as the virtual position.
    /// </summary>
    bool ShootBulletSelfFenShen(CFightCannon cannon, float fAngles, int nIndex, CFightFish fishTarget)
    {
        if (cannon == null)
        {
            return false;
        }

        CFightBullet bullet = GetNewBullet(cannon);
        if (bullet == null || bullet.gameObject == null)
        {
            return false;
        }
        m_bulletList.Add(bullet);

        cannon.RotateCannonWithFenShen(nIndex, fAngles);
        cannon.ShootWithFenShen(nIndex, fAngles);

        bullet.transform.position = cannon.GetShootPositionWithFenShen(nIndex);
        bullet.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
        // Yaws the bullet by the firing angle on top of the camera-facing base rotation.
        bullet.transform.Rotate(new Vector3(0, fAngles, 0));

        // The bullet is tagged with seat, new shot ID and current bet, which GetBullet and
        // BulletDead(byte, ushort) later match on.
        ushort usShotID = CData.fight.GetNewShotID();
        bullet.SetShotID((byte)cannon.index, usShotID, (ushort)CData.fight.GetBetValue());
        if (fishTarget != null)
        {
            bullet.SetTargetFish(fishTarget);
        }
        bullet.StartFly();

        // Each shot costs 1 unless the cannon is in kuang bao, where the cost comes from
        // GetGunStatueGoldConsume.
        uint uiConsume = 1;

        if (cannon.isInKuangBao)
        {
            uiConsume = CData.fight.GetGunStatueGoldConsume();
        }

        // The angle is rounded for the report, e.g. 123.6 becomes 124.
        CData.fight.Shoot((ushort)Mathf.RoundToInt(fAngles), usShotID, (byte)nIndex, uiConsume);
        return true;
    }
    
    bool ShootBulletSelfSingle(CFightCannon cannon, float fAngles, CFightFish fishTarget)
    {
        if (cannon == null)
        {
            return false;
        }

        CFightBullet bullet = GetNewBullet(cannon);
        if (bullet == null || bullet.gameObject == null)
        {
            return false;
        }
        m_bulletList.Add(bullet);

        cannon.RotateCannon(fAngles);
        cannon.Shoot(fAngles);

        bullet.transform.position = cannon.GetShootPosition();
        bullet.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
        bullet.transform.Rotate(new Vector3(0, fAngles, 0));
                
        ushort usShotID = CData.fight.GetNewShotID();
        bullet.SetShotID((byte)cannon.index, usShotID, (ushort)CData.fight.GetBetValue());
        if (fishTarget != null)
        {
            bullet.SetTargetFish(fishTarget);
        }
        bullet.StartFly();
        
        uint uiConsume = 1;

        if (cannon.isInKuangBao)
        {
            uiConsume = CData.fight.GetGunStatueGoldConsume();
        }

        // Virtual position 0 marks a normal single shot.
        CData.fight.Shoot((ushort)Mathf.RoundToInt(fAngles), usShotID, 0, uiConsume);
        return true;
    }

    //interface
    public void Init()
    {
        // When m_bOpposite is set, seats 2 and 3 take config positions 1 and 2 and seats 0 and 1
        // take 3 and 4.
        if (!CData.fight.m_bOpposite)
        {
            m_vPosViewportCannon[0] = CConfig.Config.GetCannonPos1();
            m_vPosViewportCannon[1] = CConfig.Config.GetCannonPos2();
            m_vPosViewportCannon[2] = CConfig.Config.GetCannonPos3();
            m_vPosViewportCannon[3] = CConfig.Config.GetCannonPos4();
        }
        else
        {
            m_vPosViewportCannon[2] = CConfig.Config.GetCannonPos1();
            m_vPosViewportCannon[3] = CConfig.Config.GetCannonPos2();
            m_vPosViewportCannon[0] = CConfig.Config.GetCannonPos3();
            m_vPosViewportCannon[1] = CConfig.Config.GetCannonPos4();
        }
        
        for (int i = 0; i < 4; i++)
        {
            CFightRoleData roleData = CData.fight.GetRoleData(i);
            if (roleData != null)
            {
                // Only the seat equal to the local table position becomes self-controlled.
                SetCannonControl(i, roleData.usPropID, CData.fight.m_ucRoomTablePos == i);
            }
        }
        
    }
    
    //帧循环
    public void RunGameFrame(int gameFrame)
    {
        // Timeouts run first so bullets retired this frame are not updated.
        CheckBulletTimeOut(gameFrame);

        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null)
            {
                m_bulletList[i].UpdateFrame();
            }
        }
    }

    //自己操作射击
    public void SelfControlShoot(bool bShootPressDown, Vector3 posShootPressDown, CFightFish fishTarget1, CFightFish fishTarget2, CFightFish fishTarget3)
    {
        // Nothing happens unless auto shot, auto shot with lock, or a press this frame is active.
        if (!CData.fight.IsAutoShot() && !CData.fight.IsAutoShotWithLock() && !bShootPressDown)
        {
            return;
        }

        CFightCannon cannon = GetSelfControlCannon();

        if (cannon == null)
        {
            return;
        }

        if (!cannon.initComplete)
        {
            return;
        }

        // Failing the limit cancels the press and reports the failure but leaves auto shot on.
        if (!CData.fight.CanShotLimit())
        {
            CFightStage.singleton.CancleShootPress();
            CData.fight.OnShootFail(bShootPressDown);
            return;
        }

        if (!CData.fight.CanShot())
        {
            // Failing CanShot may also turn auto shot off when NeedCancleAutoShot says so.
            if (CData.fight.NeedCancleAutoShot())
            {
                CData.fight.SetAutoShot(false);
            }

            CFightStage.singleton.CancleShootPress();
            CData.fight.OnShootFail(bShootPressDown);
            return;
        }

        ShootBulletSelf(cannon, bShootPressDown, posShootPressDown, fishTarget1, fishTarget2, fishTarget3);
    }

    /// <summary>
    /// Returns the first live bullet with that seat and shot ID, or null.
    /// </summary>
    public CFightBullet GetBullet(byte ucPos, ushort usShotID)
    {
        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i].ucPos == ucPos && m_bulletList[i].usShotID == usShotID)
            {
                return m_bulletList[i];
            }
        }
        return null;
    }

    public void BulletDead(byte ucPos, ushort usShotID)
    {
        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null && m_bulletList[i].ucPos == ucPos && m_bulletList[i].usShotID == usShotID)
            {
                BulletDead(m_bulletList[i]);
                // Only the first match is retired; stopping also avoids iterating a list
                // BulletDead just changed.
                break;
            }
        }
    }

    //其它玩家操作射击
    public void OtherControlShoot(byte ucPos, ushort usAngleValue, ushort usShotID, byte ucVirtualPos)
    {
        // Shots for a missing or uninitialised cannon are dropped.
        CFightCannon cannon = GetCannon(ucPos);
        if (cannon != null && cannon.initComplete)
        {
            ShootBulletOther(cannon, usAngleValue, usShotID, ucVirtualPos);
        }
    }

    /// <summary>
    /// Replays a remote shot with the received angle: no rate limit, no target fish and no Shoot
    /// report.
    /// </summary>
    bool ShootBulletOther(CFightCannon cannon, ushort usAngleValue, ushort usShotID, byte ucVirtualPos)
    {
        CFightBullet bullet = GetNewBullet(cannon);
        if (bullet == null || bullet.gameObject == null)
        {
            return false;
        }
        m_bulletList.Add(bullet);

        float cannonRotation = usAngleValue;

        if (cannon.isInFenShen1 || cannon.isInFenShen2)
        {
            cannon.RotateCannonWithFenShen(ucVirtualPos, cannonRotation);
            cannon.ShootWithFenShen(ucVirtualPos, cannonRotation);
        }
        else
        {
            cannon.RotateCannon(cannonRotation);
            cannon.Shoot(cannonRotation);
        }

        if (cannon.isInFenShen1 || cannon.isInFenShen2)
        {
            bullet.transform.position = cannon.GetShootPositionWithFenShen(ucVirtualPos);
        }
        else
        {
            bullet.transform.position = cannon.GetShootPosition();
        }
        
        bullet.transform.rotation = CFightStage.singleton.GetCameraRotationWithFront();
        // Adds a 180° turn for seats on the far side: index 2 and 3 normally, index 0 and 1 when
        // m_bOpposite is set.
        if (!CData.fight.m_bOpposite)
        {
            if (cannon.index >= 2)
            {
                bullet.transform.Rotate(new Vector3(0, 180, 0));
            }
        }
        else
        {
            if (cannon.index < 2)
            {
                bullet.transform.Rotate(new Vector3(0, 180, 0));
            }
        }
        bullet.transform.Rotate(new Vector3(0, usAngleValue, 0));

        bullet.SetShotID((byte)cannon.index, usShotID, (ushort)CData.fight.GetBetValue());
        bullet.StartFly();

        return true;
    }

    //炮管卡通效果
    public void SelfCannonChangeBet()
    {
        CFightCannon cannon = GetSelfControlCannon();

        if (cannon != null)
        {
            cannon.gameObject.AddComponent<CStageScaleMotion>().Run(CConfig.Config.GetCannonChangeBetScale(), CConfig.Config.GetCannonChangeBetTime());
        }
    }

    //同步
    public void SyncGunStatusAdd(byte ucPos, byte ucStatus)
    {
        // Status changes are ignored for missing or uninitialised cannons.
        CFightCannon cannon = GetCannon(ucPos);
        if (cannon != null && cannon.initComplete)
        {
            cannon.SyncGunStatusAdd(ucStatus);
        }
    }

    public void SyncGunStatusDel(byte ucPos, byte ucStatus)
    {
        CFightCannon cannon = GetCannon(ucPos);
        if (cannon != null && cannon.initComplete)
        {
            cannon.SyncGunStatusDel(ucStatus);
        }
    }

    //技能
    public void BombOutSelfBullet()
    {
        List<CFightBullet> tempList = new List<CFightBullet>();

        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null && m_bulletList[i].isSelf && !m_bulletList[i].isDead)
            {
                tempList.Add(m_bulletList[i]);
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            tempList[i].BombOutSelfBullet();
        }
    }

    /// <summary>
    /// Other players' live bullets are retired immediately through BulletDead, so they go to the
    /// pool or are destroyed.
    /// </summary>
    public void BombOutOtherBullet()
    {
        List<CFightBullet> tempList = new List<CFightBullet>();

        for (int i = 0; i < m_bulletList.Count; i++)
        {
            if (m_bulletList[i] != null && m_bulletList[i].isSelf == false && !m_bulletList[i].isDead)
            {
                tempList.Add(m_bulletList[i]);
            }
        }

        for (int i = 0; i < tempList.Count; i++)
        {
            BulletDead(tempList[i]);
        }
    }
    
}
