/*
 * Holds the sun count and the plant currently selected for placement. PlantCard calls BuyPlant to
 * set the plant, sprite and price. Update previews the selection on the tile under the cursor,
 * plants on left click onto an empty tile, cancels on right click by restoring the starting plant
 * saved in temp, and collects clicked suns for 25 each. Win schedules Won, which saves and loads
 * the next build scene, or returns to scene 0 after the last one.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public GameObject currentPlant;
    public Sprite currentPlantSprite;
    public Transform tiles;
    public LayerMask tileMask;
    public int suns;
    public TextMeshProUGUI sunText;
    public LayerMask sunMask;
    private GameObject temp;
    private int price;
    public AudioClip plantSFX;
    private AudioSource source;
    public AudioClip sunClip;
    private AudioSource sunSource;
    private void Start()
    {
        sunSource = GetComponent<AudioSource>();
        source = GetComponent<AudioSource>();
        // temp keeps the inspector's starting plant as the nothing-selected value. The Temp tag
        // check blocks planting it, and PlantCard only allows buying while currentPlant is
        // non-null.
        temp = currentPlant;
        currentPlantSprite = null;
    }
    public void BuyPlant(GameObject plant, Sprite sprite, int cost)
    {
        currentPlant = plant;
        currentPlantSprite = sprite;
        price = cost;
    }
    // Update is called once per frame
    void Update()
    {
        sunText.text = suns.ToString();
        // A ray with zero direction returns whatever tile collider lies under the mouse point.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, tileMask);
        if (Input.GetMouseButton(1))
        {
            currentPlant = temp;
            currentPlantSprite = null;
        }
        // Every tile's highlight is turned off each frame and only the hovered tile is re-enabled,
        // so the preview follows the cursor.
        foreach (Transform tile in tiles)
        {
            tile.GetComponent<SpriteRenderer>().enabled = false;
            if (hit.collider && currentPlant != null)
            {
                hit.collider.GetComponent<SpriteRenderer>().sprite = currentPlantSprite;
                hit.collider.GetComponent<SpriteRenderer>().enabled = true;
                // GetMouseButton reports a held button, but Planting marks the tile occupied and
                // restores temp, so holding the button plants once.
                if (Input.GetMouseButton(0) && !hit.collider.GetComponent<Tile>().hasPlant && !currentPlant.tag.Equals("Temp"))
                {
                    Planting(hit.collider.gameObject);
                }
            }
        }
        RaycastHit2D sunHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, sunMask);
        if (sunHit.collider && Input.GetMouseButtonDown(0))
        {
            sunSource.PlayOneShot(sunClip);
            suns += 25;
            Destroy(sunHit.collider.gameObject);
        }
    }
    private void Planting(GameObject hit)
    {
        source.PlayOneShot(plantSFX);
        // Deducts the price stored by BuyPlant; for example, 150 suns with a price of 50 leaves
        // 100.
        suns -= price;
        hit.GetComponent<SpriteRenderer>().enabled = false;
        Vector3 plantPosition = hit.transform.position;
        // Places the plant half a unit below the tile's centre.
        plantPosition.y -= 0.5f;
        GameObject plant = Instantiate(currentPlant, plantPosition, Quaternion.identity);
        hit.GetComponent<Tile>().hasPlant = true;
        hit.GetComponent<Tile>().plant = plant;
        // Giving the plant its tile lets Plant.Hit clear hasPlant and plant when the plant dies.
        plant.GetComponent<Plant>().SetTile(hit.gameObject);
        currentPlant = temp;
        currentPlantSprite = null;
    }
    public void Win()
    {
        Invoke("Won", 5f);
    }
    public void Won()
    {
        // Example: with five scenes in build settings, scene 4 gives 5 >= 5 and loads scene 0,
        // while scene 2 saves 3 and loads it.
        if((SceneManager.GetActiveScene().buildIndex + 1) >= SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            PlayerPrefs.SetInt("levelSave", SceneManager.GetActiveScene().buildIndex + 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        
    }
}
