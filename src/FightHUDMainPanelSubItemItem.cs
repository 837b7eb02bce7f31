/*
 * Animates one reusable coin or points icon that moves itself rather than a child. UpdateUI stores
 * the return queue, picks a sprite animation by room type, converts world start and end points
 * into the parent's local space and starts GetAwardAnimation. The coroutine jolts the icon up,
 * down and back in 0.2s steps, then a TweenPosition carries it to the end point. When that tween
 * finishes, OnActionFinished moves the icon to the parking position and enqueues it for reuse, so
 * the object is never destroyed here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightHUDMainPanelSubItemItem : MonoBehaviour 
{
    private const float SHAKE_DISTANCE = 30f;
    private const float SHKE_WAIT_TIME = 0.2f;
    private const float SHAKE_TIME = 0.3f;

    private UISpriteAni uiSprAni;
    private TweenPosition twPosItem;

    /// <summary>
    /// Supplied by the caller on each UpdateUI; OnActionFinished pushes this instance back into it.
    /// </summary>
    private Queue<FightHUDMainPanelSubItemItem> itemQueue;

    private void Awake()
    {
        uiSprAni = GetComponent<UISpriteAni>();
        twPosItem = GetComponent<TweenPosition>();
    }

    public void UpdateUI(
        Vector3 vPosStart, Vector3 vPosEnd, Vector3 vPosDiff, Queue<FightHUDMainPanelSubItemItem> iQueue)
    {
        itemQueue = iQueue;
        if (uiSprAni != null)
        {
            // The listed match room types play frames with the "jifen_" prefix; every other room
            // type uses "JinBi_" with the same frame range and speed.
            switch (CData.fight.GetRoomType())
            {
                case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
                case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
                case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                    uiSprAni.StartAni("jifen_", 0, 15, false, 0.05f);
                    break;
                default:
                    uiSprAni.StartAni("JinBi_", 0, 15, false, 0.05f);
                    break;
            }
        }

        if (UICamera.mainCamera != null)
        {
            // The points are converted through the parent because this transform's own
            // localPosition is the value being animated; vPosDiff shifts only the start.
            vPosStart=transform.parent.InverseTransformPoint(vPosStart)+vPosDiff;
            vPosEnd=transform.parent.InverseTransformPoint(vPosEnd);
            vPosStart.z = 0f; vPosEnd.z = 0f;
            StartCoroutine(GetAwardAnimation(vPosStart, vPosEnd));
        }
    }

    /// <summary>
    /// Same timeline as in FightHUDMainPanelSubItem: 0s up 30, 0.2s down to −30, 0.4s back to
    /// start, 0.6s flight to vPosEnd; each iTween is stopped before the next begins.
    /// </summary>
    IEnumerator GetAwardAnimation(Vector3 vPosStart, Vector3 vPosEnd)
    {
        transform.localPosition = vPosStart;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y + SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y - SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash("position", vPosStart, "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(gameObject);
        if (twPosItem != null)
        {
            // The finish callback is replaced before PlayForward so it is in place when the tween
            // ends.
            twPosItem.onFinished.Clear();
            twPosItem.onFinished.Add(new EventDelegate(OnActionFinished));

            // The flight starts where the interrupted last shake leg left the icon, which avoids a
            // visible jump.
            twPosItem.from = transform.localPosition;
            twPosItem.to = vPosEnd;
            twPosItem.ResetToBeginning();
            twPosItem.PlayForward();
        }
    }

    private void OnActionFinished()
    {
        // The icon is parked at POS_PANEL_DISABLE_LOAD instead of being deactivated, then put back
        // in the queue; UpdateUI sets a fresh position on its next use.
        transform.localPosition = CUIManager.POS_PANEL_DISABLE_LOAD;
        itemQueue.Enqueue(this);
        twPosItem.onFinished.Clear();
    }
}
