/*
 * Plays a full-screen handheld movie from the Movie folder and then fires a completion event
 * chosen by the caller. PlayMovie stores the event name and stops music; OnMovieComplete
 * dispatches the event, restarts music and hides the Movie, Camera and MovieClick children that
 * Awake found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMovieManager : MonoBehaviour
{
    private static CMovieManager _singleton = null;
    public static CMovieManager singleton { get { return _singleton; } }

    private GameObject objMovie = null;
    private GameObject objCamera = null;
    private GameObject objMovieClick = null;
    private Camera carmeraMovie = null;
    private string strCompleteEvent = string.Empty;
    /// <summary>
    /// Needs children named Movie, Camera and MovieClick; if one is missing, FindChild returns null
    /// and the .gameObject access throws.
    /// </summary>
    void Awake()
    {
        _singleton = this;

        objMovie = transform.FindChild("Movie").gameObject;
        objCamera = transform.FindChild("Camera").gameObject;
        objMovieClick = transform.FindChild("MovieClick").gameObject;

        carmeraMovie = objCamera.camera as Camera;

        objMovie.SetActive(false);
        objCamera.SetActive(false);
        objMovieClick.SetActive(false);
    }

    public void PlayMovie(string strFileName, string strEvent)
    {
        strCompleteEvent = strEvent;
        CSoundManager.singleton.StopMusic();
        StartCoroutine(PlayMovie(strFileName));
        
    }

    private IEnumerator PlayMovie(string strFileName)
    {
        string strPath = "Movie/" + strFileName;
        Handheld.PlayFullScreenMovie(strPath, Color.black, FullScreenMovieControlMode.CancelOnInput);
        // Completion runs after two end-of-frame waits, not on any signal from the player; an
        // empty stored event name dispatches nothing.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        OnMovieComplete();
    }

    private void OnMovieComplete()
    {
        if (!string.IsNullOrEmpty(strCompleteEvent))
        {
            EventDispatcher.GameWorld.DispatchEvent(strCompleteEvent);
        }
        CSoundManager.singleton.PlayMusic();
        objMovie.SetActive(false);
        objCamera.SetActive(false);
        objMovieClick.SetActive(false);
    }
}
