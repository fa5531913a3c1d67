using UnityEngine;

/// <summary>
/// After one second, the plant plays its boom once, enables the explosion object and triggers the
/// animation. Half a second later it removes itself with a lethal Plant.Hit.
/// </summary>
public class CherryBoom : MonoBehaviour
{
    public Animator animator;
    private AudioSource source;
    public AudioClip boom;
    private float timer;
    private float interval = 1f;
    private bool isPlaying = false;

    public GameObject explode;
    private void Awake()
    {
        source = GetComponent<AudioSource>();
        explode.SetActive(false);

    }
    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            // Update keeps entering this branch every frame after the interval, so isPlaying
            // limits the sound to one play. The trigger and the Invoke repeat until the object is
            // destroyed.
            if (!isPlaying)
            {
                source.PlayOneShot(boom);
                isPlaying = true;
            }
            explode.SetActive(true);
            animator.SetTrigger("explode");
            Invoke("DeletePlant",0.5f);
        }
    }
    private void DeletePlant()
    {
        gameObject.GetComponent<Plant>().Hit(100000); 
    }
}
