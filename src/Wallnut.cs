using UnityEngine;

/// <summary>
/// Chooses damage animation states from Plant health: state2 at 48 or below and state3 at 24 or
/// below. These bools are only ever set true.
/// </summary>
public class Wallnut : MonoBehaviour
{
    public Animator animator;

    // Update is called once per frame
    void Update()
    {
        if(gameObject.GetComponent<Plant>().health <= 48)
        {
            animator.SetBool("state2", true);
        }
        if (gameObject.GetComponent<Plant>().health <= 24)
        {
            animator.SetBool("state3", true);
        }
    }
}
