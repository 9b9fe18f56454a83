/*
 * Caches the sibling Reporter in Awake, then lets it draw on each OnGUI call.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{

    #region Core
    private Reporter reporter;

    void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }

    #endregion
}
