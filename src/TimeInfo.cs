using UnityEngine;

/// <summary>
/// Builds a time string from a head, the formatted seconds and a tail, and writes it to
/// TimetextAll. It also writes the string to a single mesh, or spreads its characters across
/// several meshes.
/// </summary>
public class TimeInfo : MonoBehaviour
{
    public tk2dTextMesh[] Timetext;
    public tk2dTextMesh TimetextAll;

    public string timeStr;
    private string timeSubStr;

    public string timeLeftHead = "Time:";
    public string timeLeftTail = "s";
    public string splitStr = ":";

    public int numLength = 2;

    public void FreshTime(float time)
    {
        timeStr = timeLeftHead + ExtensionMethod.GetTimeTypeString(time, numLength, splitStr) + timeLeftTail;

        timeSubStr = timeStr;
        TimetextAll.text = timeStr;

        if (Timetext.Length == 1)
        {
            Timetext[0].text = timeStr;
        }
        else if (Timetext.Length > 2)
        {
            // Characters are handed out from the end, so element 0 gets the last character; for
            // example, "Time:01:05s" puts "s" in element 0 and "5" in element 1.
            for (int i = 0; i < Timetext.Length; i++)
            {
                if (timeSubStr.Length > 0)
                {
                    Timetext[i].text = timeSubStr.Substring(timeSubStr.Length - 1, 1);
                    timeSubStr = timeSubStr.Substring(0, timeSubStr.Length - 1);
                }
            }
        }
    }
}
