/*
 * The plant fires while a rightward raycast from bulletOrigin hits anything on shootMask, and a
 * canShoot flag that Invoke resets after the cooldown limits how often it fires. Shoot only
 * triggers the animation. Spawning the bullet and playing a random shoot clip happen separately in
 * InstantiateBullet.
 */
using UnityEngine;

public class BasicShooter : MonoBehaviour
{
    public Animator animator;
    public GameObject bullet;
    public Transform bulletOrigin;
    public float cooldown = 1f;
    private bool canShoot;
    public LayerMask shootMask;
    private GameObject zombie;
    public AudioClip[] shootSound;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
        // The first shot waits for the inspector cooldown. The field is overwritten after this
        // call is scheduled, so every later shot waits 1.5 seconds.
        Invoke("SetCanShoot", cooldown);
        cooldown = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(bulletOrigin.position, Vector2.right, Mathf.Infinity, shootMask);
        if (hit.collider)
        {
            zombie = hit.collider.gameObject;
            Shoot();
        }
    }
    private void SetCanShoot()
    {
        canShoot = true;
    }
    private void Shoot()
    {
        if (!canShoot)
        {
            return;
        }
        // canShoot is cleared after the reset is scheduled, so hits that arrive while the timer
        // runs return early.
        animator.SetTrigger("shoot");
        Invoke("SetCanShoot", cooldown);
        canShoot = false;
    }
    private void InstantiateBullet()
    {
        Instantiate(bullet, bulletOrigin.position, Quaternion.identity);
        source.PlayOneShot(shootSound[Random.Range(0, shootSound.Length)]);
    }
}
