/*
 * Sends telcard exchange and storage requests to the server through the NetworkMgr singleton. It
 * also keeps the last objects passed to the two setters so that the getters can return them. Until
 * a setter receives a non-null value, the getters return the empty objects created with the
 * instance.
 */
using Network;
using UnityEngine;

public class CConversionData : Singleton<CConversionData>
{
    private stTelcardStorage storageList = new stTelcardStorage();
    private stExchangeTelCard exchangeTelCard = new stExchangeTelCard();

    public void ConversionList(uint spType, uint cardType)
    {
        Debug.Log("spType:" + spType + "cardType:" + cardType);
        CMsgExchangeTelCard cMsg = new CMsgExchangeTelCard();
        cMsg.Create(spType, cardType);
        Singleton<NetworkMgr>.singleton.SendMsg(cMsg);
    }

    public void StorageList()
    {
        CMsgTelcardStorage cMsg = new CMsgTelcardStorage();
        cMsg.Create();
        Singleton<NetworkMgr>.singleton.SendMsg(cMsg);
    }

    /// <summary>
    /// A null argument is ignored, so the previously stored list is kept.
    /// </summary>
    public void SetStorageList(stTelcardStorage st)
    {
        if (st == null)
        {
            return;
        }
        storageList = st;
    }

    public stTelcardStorage GetStorageList()
    {
        return storageList;
    }

    /// <summary>
    /// A null argument is ignored, and the earlier exchange result stays in place.
    /// </summary>
    public void SetConversionList(stExchangeTelCard st)
    {
        if (st == null)
        {
            return;
        }
        exchangeTelCard = st;
        Debug.LogError("Exchange : result " + st.m_unResult + " num " + st.m_numNum);
        // The loop runs m_numNum times over m_listInfo, so the list must hold at least that many
        // entries or the indexing throws.
        for (int i = 0; i < st.m_numNum; i++)
        {
            TelCardInfo tempInfo = st.m_listInfo[i];
            Debug.LogError("--type " + " " + tempInfo.m_type + " num " + tempInfo.m_num);
        }
    }

    public stExchangeTelCard GetConversionList()
    {
        return exchangeTelCard;
    }


}
