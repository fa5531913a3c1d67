/*
 * The zombie copies its stats from its ZombieType, walks left until a leftward raycast within
 * range hits a plant, then bites that plant through Plant.Hit on a cooldown. Trigger hits from
 * peas, snow peas, cherry, potato mine and mower subtract health, and snow peas also slow it for
 * eight seconds. At 10 health or less it switches to typeArrays[0]. At zero or less it stops
 * eating, shows the death sprite and is destroyed after three seconds, or at once at -2 or less.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Zombie : MonoBehaviour
{
    private float interval = 3f;
    private float timer;
    private float speed;
    public float health;
    private float range;
    private float damage;
    public LayerMask plantMask;
    private float eatCooldown;
    private Plant targetPlant;
    public ZombieType type;
    private bool canEat = true;
    public ZombieType[] typeArrays;
    private bool stillCanEat = true;
    public AudioSource source;
    public AudioClip[] groansClip;
    public AudioClip eatClip;
    private bool playing = true;
    private float intervalGroans = 5;
    private bool eating;
    private float timerGroans;

    // Start is called before the first frame update
    void Start()
    {
        health = type.health;
        range = type.range;
        speed = type.speed;
        damage = type.damage;
        eatCooldown = type.eatCoolDown;
        source = GetComponent<AudioSource>();
        GetComponent<SpriteRenderer>().sprite = type.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        // playing is set when eating starts, so the first frame after eating ends stops the
        // source, cutting the eat sound and any groan.
        if (!eating && playing) {
            playing = false;
            source.Stop();
        }
        timerGroans += Time.deltaTime;
        if(timerGroans > intervalGroans)
        {
            Groans();
            timerGroans = 0;
        }
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.left, range, plantMask);
        if (hit.collider)
        {
            targetPlant = hit.collider.GetComponent<Plant>();
            Eat();
            if (!eating)
            {
                source.PlayOneShot(eatClip);
                eating = true;
                playing = true;
            }
        }
        else
        {
            eating = false;
        }
    }
    private void Groans()
    {
        // Integer Random.Range excludes its maximum, so this draws 0 to 98 and groans on 21 of 99
        // values, checked every five seconds.
        if (Random.Range(0, 99) <= 20) {
            source.GetComponent<AudioSource>().PlayOneShot(groansClip[Random.Range(0, groansClip.Length)]);
            }
        
    }
    private void Eat()
    {
        // The cooldown, a destroyed target and death each skip the bite.
        if (!canEat || !targetPlant || !stillCanEat)
        {
            return;
        }
        canEat = false;
        // The bite can destroy the target; the destroyed object then compares equal to null, which
        // ends both biting and the halt in FixedUpdate.
        Invoke("ResetEatCooldown",eatCooldown);
        targetPlant.Hit(damage);
    }
    private void ResetEatCooldown()
    {
        if (!stillCanEat)
        {
            return;
        }
        canEat = true;
    }
    private void FixedUpdate()
    {
        // Unity returns the fixed step for Time.deltaTime inside FixedUpdate. The zombie walks
        // while it has no live target, or after it dies.
        if(targetPlant == null || !stillCanEat)
        {
            transform.position = transform.position + new Vector3(-1, 0, 0) * speed * Time.deltaTime;
            
        }
        // Example: a zombie brought down to 10 health switches to typeArrays[0]. Only the sprite
        // changes here, but Freeze and UnFreeze then read that type's speed and cooldown.
        if(0 <= health && health <= 10)
        {
            type = typeArrays[0];
            GetComponent<SpriteRenderer>().sprite = type.sprite;
        }
        if (health <= 0)
        {
            stillCanEat = false;
            GetComponent<SpriteRenderer>().sprite = type.deathSprite;
            // Counts time after death; with an interval of 3, the death sprite stays about three
            // seconds.
            timer += Time.deltaTime;
            if (timer >= interval && gameObject)
            {
                Destroy(gameObject);
                timer = 0;
            }
            
        }
        // Overkill, such as a 1000-damage mower hit, skips the death delay.
        if(health <= -2)
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Pea")) {
            health -= collision.gameObject.GetComponent<Pea>().damage;
            source.PlayOneShot(type.hitClips[Random.Range(0, type.hitClips.Length)]);
        }
        if (collision.gameObject.tag.Equals("SnowPea"))
        {
            health -= collision.gameObject.GetComponent<Pea>().damage;
            source.PlayOneShot(type.hitClips[Random.Range(0, type.hitClips.Length)]);
            Freeze();
        }
        if (collision.gameObject.tag.Equals("Cherry"))
        {
            health -= 90;
        }
        if (collision.gameObject.tag.Equals("PotatoMine"))
        {
            health -= 90;
        }
        if (collision.gameObject.tag.Equals("LawnMover"))
        {
            health -= 1000;
        }
    }
    private void Freeze()
    {
        // Cancelling the pending UnFreeze restarts the eight-second slow on each snow pea hit.
        CancelInvoke("UnFreeze");
        // Values come from the type, not the current ones, so hits don't stack; for example, speed
        // 1 stays at 0.5 however often the zombie is hit.
        speed = type.speed / 2;
        eatCooldown = type.eatCoolDown * 2;
        GetComponent<SpriteRenderer>().color = Color.blue;
        Invoke("UnFreeze", 8f);
    }
    private void UnFreeze()
    {
        speed = type.speed;
        eatCooldown = type.eatCoolDown;
        GetComponent<SpriteRenderer>().color = Color.white;
    }
    public float GetHealth()
    {
        return health;
    }
}
