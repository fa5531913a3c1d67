/*
 * When a Zombie-tagged collider enters, plays the boom and sets PotatoMine's explode flag, which
 * drives its animation. Half a second later it removes the mine with a lethal Plant.Hit.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public GameObject potatoMine;
    public AudioClip boom;
    private AudioSource source;
    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Zombie"))
        {
            source.PlayOneShot(boom);
            potatoMine.GetComponent<PotatoMine>().explode = true;
            Invoke("Explode",0.5f);
        }
    }
    private void Explode()
    {
        potatoMine.GetComponent<Plant>().Hit(100000);
    }
}
