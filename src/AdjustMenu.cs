/*
 * Menu buttons either clear the pause flag of the Adjust component on obj, which resumes play, or
 * load build scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdjustMenu : MonoBehaviour
{
    public GameObject obj;
    public void Return()
    {
        obj.GetComponent<Adjust>().pause = false;
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
