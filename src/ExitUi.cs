/*
 * Pause screen that stops game time when shown and restores it when hidden. The main-menu exit
 * resets time first, because Time.timeScale is global and survives loading scene 0.
 */
using UnityEngine.SceneManagement;

public class ExitUi : ViewItemBehaviour
{
    public static ExitUi inst = null;

    public override void OnReset()
    {
        inst = this;
    }

    public override void OnShow()
    {
        UnityEngine.Time.timeScale = 0.0f;
    }

    public override void OnHide()
    {
        UnityEngine.Time.timeScale = 1.0f;
    }

    public void GotoMainMenu()
    {
        UnityEngine.Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }
}
