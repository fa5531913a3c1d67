using UnityEngine;

public class SunFlower : MonoBehaviour
{
    public GameObject sun;
    private float timer = 0;
    private float interval;
    public Transform sunLocation;
    // Start is called before the first frame update
    void Start()
    {
        // First sun comes after 8 seconds, then every 24 (set once the first is produced).
        interval = 8f;
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            GameObject mySun = Instantiate(sun, sunLocation.position, Quaternion.identity);
            mySun.GetComponent<Sun>().flowerProduce = true;
            timer = 0;
            interval = 24;
        }
    }
}
