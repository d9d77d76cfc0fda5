using UnityEngine;

public class repotter : MonoBehaviour
{
    public repotter()
    {
    }

    /// <summary>
    /// OnGUI can run several times per frame; each report gets its own Log and Remove buttons.
    /// </summary>
    private void OnGUI()
    {
        CrashReport[] reports = CrashReport.reports;
        GUILayout.Label("Crash reports:", new GUILayoutOption[0]);
        foreach (CrashReport report in reports)
        {
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Label("Crash: " + report.time, new GUILayoutOption[0]);
            if (GUILayout.Button("Log", new GUILayoutOption[0]))
            {
                Debug.Log(report.text);
            }
            if (GUILayout.Button("Remove", new GUILayoutOption[0]))
            {
                report.Remove();
            }
            GUILayout.EndHorizontal();
        }
    }
}
