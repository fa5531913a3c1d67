using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the theme on loop and pauses or resumes it each frame according to the adjusting flag that
/// Adjust sets. On the first layer-7 collider in its trigger, it plays the loss audio and the death
/// animation, then loads scene 0 five seconds later.
/// </summary>
public class Lose : MonoBehaviour
{
    public Animator deathAni;
    private bool hasLost = false;
    public bool adjusting;
    public AudioClip loseMusic;
    public AudioClip scream;
    public AudioClip theme;
    private AudioSource main;
    private void Awake()
    {
        main = GetComponent<AudioSource>();
        main.clip = theme;
        main.Play();
        main.loop = true;
    }
    private void Update()
    {
        if(adjusting == true)
        {
            main.Pause();
        }
        else
        {
            main.UnPause();
        }
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // hasLost stops later colliders from restarting the loss sequence.
        if(collision.gameObject.layer == 7 && !hasLost)
        {
            hasLost = true;
            main.Stop();
            main.PlayOneShot(loseMusic);
            main.PlayOneShot(scream);
            deathAni.Play("deathAni");
            Invoke("Lost",5);
        }
    }
    private void Lost()
    {
        SceneManager.LoadScene(0);
    }
}
