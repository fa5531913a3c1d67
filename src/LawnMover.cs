using UnityEngine;

/// <summary>
/// The mower stays still until a Zombie-tagged collider enters its trigger, then moves right at 7
/// units per second indefinitely.
/// </summary>
public class LawnMover : MonoBehaviour
{
    private float speed = 7f;
    private bool moving;
    private bool moved;
    public AudioClip lawnClip;
    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            Moving();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Zombie"))
        {
            moving = true;
            // moved limits the sound to the first zombie; later zombies only set moving again.
            if (!moved)
            {
                GetComponent<AudioSource>().PlayOneShot(lawnClip);
            }
            moved = true;
        }
    }
    private void Moving()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
    }
}
