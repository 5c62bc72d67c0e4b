/*
 * Turns off vSync and sets the application's target frame rate from the fps field.
 */
using UnityEngine;

public class One : SingletonMonoBehaviour<One> {

    /// <summary>
    /// An enum for FPS.
    /// </summary>
    public enum FPS {
        //! 30fps.
        Fps30,
        //! 60fps.
        Fps60
    }

    //! フレームレート.
    public One.FPS fps;

    //! Awake.
    void Awake() {

        // Unity ignores targetFrameRate while vSync is on, so vSync is cleared first.
        QualitySettings.vSyncCount = 0;

        switch( fps ) {

        case One.FPS.Fps30:
                Application.targetFrameRate = 30;
                break;

        case One.FPS.Fps60:
                Application.targetFrameRate = 60;
                break;

        }

    }
}
