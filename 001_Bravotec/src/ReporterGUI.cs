using UnityEngine;

/// <summary>
/// Reporter GUI.
/// </summary>
public class ReporterGUI : MonoBehaviour
{
	/// <summary>
	/// The reporter.
	/// </summary>
	private Reporter reporter;

    /// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake ()
	{
		// Reporter must be on this same GameObject; OnGUI below calls into it every GUI pass.
		reporter = gameObject.GetComponent<Reporter> ();
	}

    /// <summary>
    /// Raises the GUI event.
    /// </summary>
	void OnGUI ()
	{
		reporter.OnGUIDraw ();
	}
}
