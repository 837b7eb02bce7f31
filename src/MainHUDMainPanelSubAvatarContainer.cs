/*
 * Turns a horizontal press-and-release drag into a "mainHudCenterButtonMove" event carrying start
 * x minus end x, so a leftward drag sends a positive value. Unlike the centre buttons, it applies
 * no minimum distance.
 */
using UnityEngine;

public class MainHUDMainPanelSubAvatarContainer : MonoBehaviour {
    bool mPressed = false;
    Vector3 mLastPos;
    Vector3 mNowPos;

	void OnPress(bool pressed)
    {
        if (pressed)
        {
            // mPressed is never set in the shown code, so every press records a new start
            // position.
            if (!mPressed)
            {
                mNowPos = Input.mousePosition;
            }
        }
        else
        {
            mLastPos = Input.mousePosition;
            float move = mNowPos.x - mLastPos.x;
            EventDispatcher.GameWorld.DispatchEvent("mainHudCenterButtonMove", move);

        }
    }
}
