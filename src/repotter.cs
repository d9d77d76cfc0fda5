/*
 * Lists Unity's stored crash reports in an immediate-mode GUI, one row each with its time, a
 * button that logs its text and one that deletes it.
 */
using UnityEngine;

public class repotter : MonoBehaviour
{
    private void OnGUI()
    {
        CrashReport[] reports = CrashReport.reports;
        GUILayout.Label("Crash reports:");
        foreach (CrashReport report in reports)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Crash: " + report.time);
            if (GUILayout.Button("Log"))
            {
                Debug.Log(report.text);
            }
            if (GUILayout.Button("Remove"))
            {
                report.Remove();
            }
            GUILayout.EndHorizontal();
        }
    }
}
