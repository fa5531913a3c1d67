using UnityEngine;
using UnityEngine.UI;
public class Sun : MonoBehaviour
{
    private float speed;
    private float posY;
    private float interval = 10f;
    private float timer;
    public bool flowerProduce;
    // Start is called before the first frame update
    void Start()
    {
        speed = 1f;
        // Arguments are given high first; Random.Range still returns a value between 0.29 and
        // -2.6.
        posY = Random.Range(0.29f, -2.6f);
    }

    // Update is called once per frame
    void Update()
    {
        // Falling sun stops at posY; flower sun never moves. Either one expires 10 seconds after
        // it rests.
        if(transform.position.y > posY && flowerProduce == false)
        {
            transform.position += new Vector3(0, -speed * Time.deltaTime, 0);
        }
        else
        {
            timer += Time.deltaTime;
            if(timer > interval)
            {
                Destroy(gameObject);
            }
        }
    }
}
