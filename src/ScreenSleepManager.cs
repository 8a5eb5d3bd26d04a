/*
 * Keeps a single instance that survives scene loads. It sets Screen.sleepTimeout to never sleep
 * when the app gains focus or resumes, and back to the system setting when the app pauses, loses
 * focus or quits. Each direction can be turned off with its serialized flag. Any later copy
 * destroys itself in Start.
 */
using UnityEngine;

/// <summary>
///Level SelectScene 屏幕不休眠.
/// 退到后台 或任务窗口后 设置系统休眠方式
/// 不影响其他场景的屏幕常亮
/// </summary>
public class ScreenSleepManager : MonoBehaviour
{
    [SerializeField]
    private bool disableScreenSleepWhenFocuson = true;
    [SerializeField]
    private bool enableScreenSlepWhenQuit = true;

    private static ScreenSleepManager _instance = null;

    void Reset()
    {
        gameObject.name = typeof(ScreenSleepManager).ToString();
    }

    // Use this for initialization
    void Start()
    {

        if (_instance != null)
        {
            // This destroys the whole GameObject of the duplicate, not just this component.
            Destroy(gameObject);
            return;
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }



    void OnApplicationPause(bool pauseStatus)
    {
        // Pause and focus callbacks can both fire for one switch. They always agree in direction,
        // so the final timeout does not depend on which fires first.
        if (pauseStatus == false)
        {
            SetScreenNeverSleep();
        }
        else
        {
            SetScreenSleepWithSystemSetting();
        }

        Debug.Log("OnApplicationPause : " + pauseStatus +" Sleep Time Out "+Screen.sleepTimeout);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == true)
        {
            SetScreenNeverSleep();
        }
        else
        {
            SetScreenSleepWithSystemSetting();
        }

        Debug.Log("OnApplicationFocus : " + focusStatus + " Sleep Time Out " + Screen.sleepTimeout);
    }

    void OnApplicationQuit()
    {
        SetScreenSleepWithSystemSetting();
        Debug.Log("OnApplicationQuit :  Sleep Time Out " + Screen.sleepTimeout);
    }

    public void SetScreenNeverSleep()
    {
        // With the flag off, sleepTimeout keeps whatever value it already had.
        if (disableScreenSleepWhenFocuson)
        {

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    public void SetScreenSleepWithSystemSetting()
    {
        if (enableScreenSlepWhenQuit)
        {

            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
