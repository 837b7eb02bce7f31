/*
 * A Unity component whose lifecycle methods, StartUpdate and Share do nothing when called;
 * GCloudUpdateStageToText returns string.Empty for any stage.
 */
using UnityEngine;

public class S6SDKMgr : MonoBehaviour
{
    void Start ()
    {
    }
    
    void Update ()
    {
    }

    void InitGCloudCallback()
    {
        
    }

    string GCloudUpdateStageToText( int curVersionStage )
    {
        return string.Empty;
    }

    public void StartUpdate()
    {
        
    }

    public void Share()
    {
        
    }
}
