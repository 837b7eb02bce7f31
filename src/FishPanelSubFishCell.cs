/*
 * Shows one fish in the panel's lists. SetData loads the icon by picture ID. When visual config
 * exists for that ID, it prints the fish's gold multiple and picks the frame sprite: "k2" for
 * quality 2 and "k1" otherwise.
 */
using UnityEngine;

public class FishPanelSubFishCell : MonoBehaviour
{
    UISprite m_sprQuality;
    UILabel m_txtNum;
    UITexture m_Icon;
    void Awake()
    {
        m_sprQuality = transform.FindChild("SprQuality").GetComponent<UISprite>();
        m_Icon = transform.FindChild("Icon").GetComponent<UITexture>();
        m_txtNum = transform.FindChild("Label").GetComponent<UILabel>();
        m_txtNum.text = "";
    }

    public void SetData(int nPicID)
    {
        CResManager.singleton.LoadFishUIRes(m_Icon, nPicID, string.Empty);
        CFishVisualUnitConfig nData = CConfig.FishVisual.GetData(nPicID);
        // Without config, the label and frame keep their previous values, and the label starts
        // empty from Awake.
        if (nData != null)
        {
            m_txtNum.text = CConfig.CString.FormatStr("strFishMultiple", nData.nGoldNum);
            m_sprQuality.spriteName = nData.nQuality == 2 ? "k2" : "k1";
        }
    }
}
