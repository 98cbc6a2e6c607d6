using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GameIsPaused is static, so it survives scene loads and must be reset by hand.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public static bool GameIsPaused = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resumes only while the options screen is showing; in a sub-menu it does
            // nothing here.
            if (GameIsPaused && MenusManager.singleton.OptionsMenu.activeSelf == true)
            {
                Resume();
            }
            else
            {
                // Pausing is allowed only when no menu is open, so Escape on the main menu never
                // pauses.
                if (MenusManager.singleton.AreAllMenusClosed())
                {
                    Pause();
                }
            }
        }
    }

    public void Resume()
    {
        MenusManager.singleton.AllMenusClosed();
        TimeManager.ResumeTime();
        GameIsPaused = false;
    }

    void Pause()
    {
        MenusManager.singleton.PauseMenuOpened();
        TimeManager.PauseTime();
        GameIsPaused = true;
    }

    public void LoadMainMenu()
    {
        // We set the timeScale back to 1f because when we load the main menu and press play, 
        // the timeScale is still paused (timeScale == 0f)
        Time.timeScale = 1f;

        GameIsPaused = false;
        SceneManager.LoadScene("Menu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
