/*
 * Buttons start at scene 1, load the index that Manager.Won saved under levelSave (0 when none is
 * saved), or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public void NewGame()
    {
        SceneManager.LoadScene(1);
    }
    public void LoadGame()
    {
        SceneManager.LoadScene(PlayerPrefs.GetInt("levelSave"));
    }
    public void Quit()
    {
        Application.Quit();
    }
}
