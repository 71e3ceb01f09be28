using UnityEngine;

/// <summary>
///     Close application.
/// </summary>
public class ExitGame : MonoBehaviour
{
    /// <summary>
    ///     Quit()
    /// </summary>
    public void Exit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
