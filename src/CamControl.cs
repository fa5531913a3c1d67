using UnityEngine;

public class CamControl : MonoBehaviour
{
    private float speed = 5.0f;
    // Start is called before the first frame update
    void Start()
    {
        // The scene starts frozen; something else must set timeScale back to 1.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)){
            // The whole pan runs inside one frame, so the camera jumps instead of sliding; unscaled
            // time keeps the loop finite while the game is frozen.
            while (transform.position.x > 0)
            {
                transform.position += new Vector3(-1, 0, 0) * speed * Time.unscaledDeltaTime;
            }
        }
        if (Input.GetMouseButtonDown(1))
        {
            while (transform.position.x < 6.6)
            {
                transform.position += new Vector3(1, 0, 0) * speed * Time.unscaledDeltaTime;
            }
        }


    }
}
