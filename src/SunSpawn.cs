using UnityEngine;

public class SunSpawn : MonoBehaviour
{
    public GameObject sun;
    private float interval = 5f;
    private float timer;
    private float posX;
    // Start is called before the first frame update
    void Start()
    {
        // Integer overload returns 8 or 9; 10 is excluded.
        interval = Random.Range(8, 10);
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer > interval)
        {
            // Sun drops from y 6.4 at a random x across the lawn.
            posX = Random.Range(-3.0f, 6.2f);
            Vector3 sunPosition = new Vector3(posX, 6.4f, 0f);
            GameObject mySun = Instantiate(sun, sunPosition, Quaternion.identity);
            mySun.GetComponent<Sun>().flowerProduce = false;
            timer = 0;
            
        }
    }


}
