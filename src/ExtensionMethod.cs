/*
 * Static helpers with no state of their own: approximate float comparison, a desktop-platform
 * check, angle wrapping, time and path formatting, and a linear step toward a target value.
 * FloatEqule treats two floats as equal when they differ by less than 0.0001, and FloatEquleZero
 * compares against 0 the same way.
 */
using UnityEngine;

public static class ExtensionMethod
{
    public static float FloatPrecision { get { return 0.0001F; } }

    public static bool FloatEqule(this float a, float b)
    {
        if (Mathf.Abs(a - b) < FloatPrecision)
            return true;

        return false;

    }


    public static bool FloatEquleZero(float a)
    {
        return FloatEqule(a, 0);
    }

    public static bool PcPlatform
    {
        get
        {
            // Returns true for the Windows and macOS editors, standalone players and web players,
            // and false on every other platform.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return true;
            }

            return false;
        }
    }



    public static Vector3 RepeatVectorBy180(this Vector3 targetVector)
    {
        // Wraps each component into the range from -180 up to but not including 180. For example,
        // 270 becomes Repeat(450, 360) - 180 = -90, and 180 becomes Repeat(360, 360) - 180 = -180.
        targetVector.x = Mathf.Repeat(targetVector.x + 180f, 360f) - 180f;
        targetVector.y = Mathf.Repeat(targetVector.y + 180f, 360f) - 180f;
        targetVector.z = Mathf.Repeat(targetVector.z + 180f, 360f) - 180f;

        return targetVector;
    }

    public static Vector3 RepeatVectorBy360(Vector3 targetVector)
    {
        // Wraps each component into the range from 0 up to but not including 360, so -90 becomes
        // 270.
        targetVector.x = Mathf.Repeat(targetVector.x, 360f);
        targetVector.y = Mathf.Repeat(targetVector.y, 360f);
        targetVector.z = Mathf.Repeat(targetVector.z, 360f);

        return targetVector;
    }

    /// <summary>
    /// For 3725.5 seconds the short form gives "62:05" and the long form "01:02:05"; with decimalLength
    /// 1 it appends ".5".
    /// </summary>
    public static string GetTimeTypeString(float secondValue, int numLength = 2, string splitStr = ":", int decimalLength = 0, bool longType = false)
    {
        var str = string.Empty;

        // The whole seconds are split into hours, minutes and seconds, and the fraction is kept
        // for the optional decimal part. numLength sets the zero-padded digit count through the
        // "D" format.
        var intValue = Mathf.FloorToInt(secondValue);
        var hour = intValue / (60 * 60);
        var min = intValue % (60 * 60) / 60;
        var sec = intValue % 60;
        string numberFormat = "D" + numLength.ToString();

        if (longType)
        {
            str += hour.ToString(numberFormat) + splitStr + min.ToString(numberFormat) + splitStr + sec.ToString(numberFormat);
        }
        else
        {
            // The short form folds hours into minutes, so the minutes can pass 59 and grow wider
            // than numLength digits.
            str += (hour * 60 + min).ToString(numberFormat) + splitStr + sec.ToString(numberFormat);
        }

        if (decimalLength > 0)
        {
            // Substring(1) drops the leading "0" of a string such as "0.5", leaving ".5".
            str += (secondValue - intValue).ToString("F" + decimalLength.ToString()).Substring(1);
        }

        return str;
    }

    public static string GetShortProjectPath(string path)
    {
        var pathSegments = path.Split('/');
        var shortPath = path;
        // A path is shortened only when it is longer than 50 characters and has more than four
        // segments. The result keeps the first segment and the two segments before the last one.
        // For example, a long "a/b/c/d/e" becomes "a/.../c/d".
        if (path.Length > 50 && pathSegments.Length > 4)
        {
            shortPath = pathSegments[0] + "/" + "..." + "/" + pathSegments[pathSegments.Length - 3] + "/" + pathSegments[pathSegments.Length - 2];
        }

        return shortPath;
    }

    /// 自定义的修改方法  从 currentValue 移动到 targetValue 每次移动 maxDelta
    public static float MoveTowards(float currentValue, float targetValue, float maxDelta)
    {
        // If the gap is larger than the step, the step is added or subtracted; otherwise the value
        // snaps to the target. For example, current 0, target 1 and delta 0.3 gives 0.3, while
        // current 0.9 (gap 0.1) snaps to 1.
        if (Mathf.Abs(currentValue - targetValue) > Mathf.Abs(maxDelta))
        {
            if (currentValue > targetValue)
            {
                currentValue -= maxDelta;
            }
            else
            {
                currentValue += maxDelta;
            }
        }
        else
        {
            currentValue = targetValue;
        }

        return currentValue;
    }
}
