/*
 * Plays the fly-in animation for one collected item icon. UpdateUI stores the item type, count and
 * owning cache, fills the item widget, converts the viewport start and end points into the
 * widget's local space and starts GetAwardAnimation. The coroutine jolts the icon up, down and
 * back, then hands the final flight to the TweenPosition on the same child. When that tween ends,
 * OnTweenFinish stops all motion and gives the object back to its cache, or destroys it if the
 * cache refuses it.
 */
using UnityEngine;
using System.Collections;

public class FightHUDMainPanelSubItem : MonoBehaviour
{
    // Local Item UI
    private UICommonItem uiItem;
    private TweenPosition twPosItem;

    private const float SHAKE_DISTANCE = 30f;
    /// <summary>
    /// Each shake move is given SHAKE_TIME (0.3s) but is stopped after SHKE_WAIT_TIME (0.2s), so
    /// every leg is cut off before its ease finishes.
    /// </summary>
    private const float SHKE_WAIT_TIME = 0.2f;
    private const float SHAKE_TIME = 0.3f;

    private int m_nItemType;
    private int m_nNum;

    /// <summary>
    /// Set on every UpdateUI call; OnTweenFinish calls RecoverSpawn on it directly, so it must be
    /// assigned before the end tween fires.
    /// </summary>
    private CacheObject<FightHUDMainPanelSubItem> m_itemQueue = null;

    private void Awake()
    {
        // Both lookups use the same "Item" child, so the tween moves the same transform the widget
        // draws.
        Utils.AttachComponentByPath<UICommonItem>(ref uiItem, transform, "Item");
        Utils.AttachComponentByPath<TweenPosition>(ref twPosItem, transform, "Item");
    }

    public void UpdateUI(Vector3 vPosViewportStart, Vector3 vPosViewportEnd, Vector3 vPosDiff, byte ucPos, int nItemType, int nNum, CacheObject<FightHUDMainPanelSubItem> queue)
    {
        m_nItemType = nItemType;
        m_nNum = nNum;
        m_itemQueue = queue;

        if (uiItem != null && UICamera.mainCamera != null)
        {
            // InverseTransformPoint below works in uiItem's own space; resetting it to local zero
            // first makes the converted points usable as localPosition values, instead of being
            // skewed by where the last run left the icon.
            uiItem.transform.localPosition = Vector3.zero;
            uiItem.SetData(m_nItemType, m_nNum, false, true);

            Vector3 vPosStart = UICamera.mainCamera.ViewportToWorldPoint(vPosViewportStart);
            Vector3 vPosEnd = UICamera.mainCamera.ViewportToWorldPoint(vPosViewportEnd);

            // Only the start point gets the vPosDiff offset, in local units; the end point is the
            // exact target.
            vPosStart = uiItem.transform.InverseTransformPoint(vPosStart)+vPosDiff;
            vPosEnd = uiItem.transform.InverseTransformPoint(vPosEnd);

            // Depth from the camera conversion is dropped so the icon moves only in the UI plane.
            vPosStart.z = 0f; vPosEnd.z = 0f;

            StartCoroutine(GetAwardAnimation(vPosStart, vPosEnd));
        }
    }

    /// <summary>
    /// Timeline from the start point S: at 0s, jump to S and head for S+30 on y; at 0.2s, head for
    /// S−30; at 0.4s, head back to S; at 0.6s, start the TweenPosition flight to the end point.
    /// </summary>
    IEnumerator GetAwardAnimation(Vector3 vPosStart, Vector3 vPosEnd)
    {
        uiItem.transform.localPosition = vPosStart;
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y + SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        // Stopping before each new MoveTo keeps the previous iTween from pulling the icon
        // alongside the new one.
        iTween.Stop(uiItem.gameObject);
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y - SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(uiItem.gameObject);
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", vPosStart, "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(uiItem.gameObject);
        if (twPosItem != null)
        {
            // Starting from the current position rather than vPosStart avoids a jump, because the
            // last shake leg was stopped before it reached S.
            twPosItem.from = uiItem.transform.localPosition;
            twPosItem.to = vPosEnd;
            twPosItem.ResetToBeginning();
            twPosItem.PlayForward();
            // Clearing before adding keeps a reused instance from collecting one extra
            // OnTweenFinish callback per run.
            twPosItem.onFinished.Clear();
            twPosItem.onFinished.Add(new EventDelegate(OnTweenFinish));
        }
    }

    private void OnTweenFinish()
    {
        StopCoroutine("GetAwardAnimation");
        if (uiItem != null)
        {
            iTween.Stop(uiItem.gameObject);
        }

        // When RecoverSpawn returns false the cache does not keep this instance, so it is
        // destroyed.
        if (!m_itemQueue.RecoverSpawn(this))
        {
            Destroy(gameObject);
        }
    }
}
