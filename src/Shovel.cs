/*
 * A button arms digging mode. While it is armed, the cursor shows the first texture in
 * cursorTextArray, and a left click over a collider on the plant mask destroys that plant with a
 * lethal Plant.Hit. A right click disarms it and restores the default cursor.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shovel : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] cursorTextArray;
    public Sprite shovel;
    private bool digging;
    public LayerMask plant;
    public Transform tiles;
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Dig);
    }
    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, plant);
        if (Input.GetMouseButton(1))
        {
            digging = false;
            Cursor.SetCursor(null, new Vector2(10, 10), CursorMode.Auto);
        }
        if (digging)
        {
            // The cursor is set again every frame while digging, with its hotspot at 10,10.
            Cursor.SetCursor(cursorTextArray[0], new Vector2(10, 10), CursorMode.Auto);
            if (hit.collider && Input.GetMouseButton(0))
            {
                Cursor.SetCursor(null, new Vector2(10, 10), CursorMode.Auto);
                hit.collider.GetComponent<Plant>().Hit(100000);
                // Clearing the flag right after the hit means one click removes one plant.
                digging = false;
            }
            
        }
    }
    private void Dig()
    {
        digging = true;
    }
}
