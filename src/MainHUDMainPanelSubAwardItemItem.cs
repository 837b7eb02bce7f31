/*
 * Animates one award icon. UpdateUI fills in the item and converts the viewport start and end
 * points into the item's parent space. A coroutine then bobs the icon up, down and back, and a
 * TweenPosition flies it to the end point. When that tween finishes it sends
 * "strMaintDataGetItemPalyEnd" and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class MainHUDMainPanelSubAwardItemItem : MonoBehaviour {
    /// <summary>
    /// Vertical offset, in parent local units, of each bob step.
    /// </summary>
    const float SHAKE_DISTANCE = 30.0f;
    /// <summary>
    /// Time allowed for each bob step before the next one replaces it; it is shorter than
    /// SHAKE_TIME, so a step is cut off before its tween ends.
    /// </summary>
    const float SHKE_WAIT_TIME = 0.2f;
    const float SHAKE_TIME = 0.3f;

    UICommonItem uiItem;
    TweenPosition twPosItem;

	// Use this for initialization
	void Awake () 
    {
        Utils.AttachComponentByPath<UICommonItem>(ref uiItem, transform, "Item");
        Utils.AttachComponentByPath<TweenPosition>(ref twPosItem, transform, "Item");
	}

    void OnDestroy()
    {
        // Stops iTween on the item so no running move is left acting on a destroyed object.
        StopCoroutine("GetAwardAnimation");
        if (uiItem != null)
        {
            iTween.Stop(uiItem.gameObject);
        }
    }

    public void UpdateUI(Vector3 vPosViewportStart, Vector3 vPosViewportEnd, int nItemType, int nNum)
    {
        if (uiItem != null)
        {
            // Without a UI camera the viewport points can't be mapped, so nothing plays and the
            // item stays where it was created.
            if (UICamera.mainCamera != null)
            {
                uiItem.SetData(nItemType, nNum, false, true);

                Vector3 vPosStart = UICamera.mainCamera.ViewportToWorldPoint(vPosViewportStart);
                Vector3 vPosEnd = UICamera.mainCamera.ViewportToWorldPoint(vPosViewportEnd);

                // Converts the points into the item's parent space because the tweens below run
                // with local positions.
                vPosStart = uiItem.transform.parent.InverseTransformPoint(vPosStart);
                vPosEnd = uiItem.transform.parent.InverseTransformPoint(vPosEnd);
                // Flattens depth so both tweens stay in the UI plane.
                vPosStart.z = 0;
                vPosEnd.z = 0;

                StartCoroutine(GetAwardAnimation(vPosStart, vPosEnd));
            }
        }
    }

    IEnumerator GetAwardAnimation(Vector3 vPosStart, Vector3 vPosEnd)
    {
        // Snaps to the start point first; each later step begins from wherever the previous
        // cut-off tween left the icon.
        uiItem.transform.localPosition = vPosStart;

        // Aims 30 units above the start (y + SHAKE_DISTANCE) over 0.3 s with ease-out, but the
        // wait below ends it after 0.2 s, short of the full offset.
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y + SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        // Stops the current move before starting the next one so two iTweens never drive the same
        // object.
        iTween.Stop(uiItem.gameObject);
        // Aims 30 units below the start, so the icon swings from above the start to below it.
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", new Vector3(vPosStart.x, vPosStart.y - SHAKE_DISTANCE, vPosStart.z), "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(uiItem.gameObject);
        // Brings the icon back toward the start point before the flight.
        iTween.MoveTo(uiItem.gameObject, iTween.Hash("position", vPosStart, "time", SHAKE_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(SHKE_WAIT_TIME);

        iTween.Stop(uiItem.gameObject);
        if (twPosItem != null)
        {
            // The flight starts from the actual current position, which may not be exactly
            // vPosStart because the last step was cut off.
            twPosItem.from = uiItem.transform.localPosition;
            twPosItem.to = vPosEnd;
            twPosItem.ResetToBeginning();
            twPosItem.PlayForward();

            // Clears any earlier callback so OnTweenFinish is registered only once on this tween.
            twPosItem.onFinished.Clear();
            twPosItem.onFinished.Add(new EventDelegate(OnTweenFinish));
        }
    }

    void OnTweenFinish()
    {
        EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItemPalyEnd");
        // Destroys this clone, not the hidden template, because only clones receive UpdateUI.
        GameObject.Destroy(gameObject);
    }
}
