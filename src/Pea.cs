using UnityEngine;

public class Pea : MonoBehaviour
{
    public float damage = 1;
    public Animator animator;
    public float speed = 6f;
    // Start is called before the first frame update
    void Start()
    {
        // Resets inspector values so every pea deals 1 damage and moves at 6.
        damage = 1;
        speed = 6;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Zombie"))
        {
            animator.SetTrigger("collision");
            // Stops the pea on hit; PeaCollision, called from the animation, destroys it.
            speed = 0;
        }
    }
    private void PeaCollision()
    {
        Destroy(gameObject);
    }


}
