/*
 * A UI button toggles a pause flag. Each frame, that flag sets the time scale, shows or hides the
 * adjust menu, and sets the Lose component's adjusting flag, which pauses the theme music.
 */
using UnityEngine;
using UnityEngine.UI;

public class Adjust : MonoBehaviour
{
    public GameObject adjustMenu;
    public bool pause = false;
    public GameObject death;
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Menu);
        adjustMenu.SetActive(false);
    }
    private void Update()
    {
        if(pause == true)
        {
            // A time scale of zero also halts Invoke timers and deltaTime-based movement in every
            // other script until play resumes.
            Time.timeScale = 0;
            death.GetComponent<Lose>().adjusting = true;
            adjustMenu.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            death.GetComponent<Lose>().adjusting = false;
            adjustMenu.SetActive(false);
        }
    }
    /// <summary>
    /// Only flips the flag; Update applies the change on the next frame.
    /// </summary>
    private void Menu()
    {
        if(pause == false)
        {
            pause = true;
        }
        else
        {
            pause = false;
        }
    }
}
