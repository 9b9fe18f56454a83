// Replacement for the asset-store "Unity Logs Viewer" code: the component ReporterGUI draws; this stand-in draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>Draws the log viewer in the original; there is no drawing here.</summary>
    public void OnGUIDraw()
    {
    }
}
