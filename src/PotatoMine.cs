/*
 * Flips the animator's Red bool every second to make it blink. After fifteen seconds it triggers
 * the growing animation and raises Plant health from 6 to 9000. The Mine trigger sets explode,
 * which fires the explode animation, and MineReady enables the explosion object.
 */
using UnityEngine;

public class PotatoMine : MonoBehaviour
{
    public Animator anim;
    private float interval = 1f;
    private float mine = 15f;
    private float timer;
    private float mineTimer;
    public bool explode;
    public GameObject mineExplode;


    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetBool("Red", false);
        mineExplode.SetActive(false);
        gameObject.GetComponent<Plant>().health = 6;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        mineTimer += Time.deltaTime;
        if(timer >= interval)
        {
            changeStatus();
            timer = 0;
        }
        // mineTimer is never reset, so once it passes fifteen seconds the trigger and the health
        // assignment repeat every frame.
        if(mineTimer >= mine)
        {
            anim.SetTrigger("growing");
            gameObject.GetComponent<Plant>().health = 9000;
        }
        if (explode)
        {
            anim.SetTrigger("explode");
        }
    }
    private void changeStatus()
    {
        bool isRed = anim.GetBool("Red");
        anim.SetBool("Red", !isRed);
    }
    private void MineReady()
    {
        mineExplode.SetActive(true);
    }
}
