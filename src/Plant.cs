/*
 * Hit subtracts damage; at zero or below it frees the tile given by SetTile and destroys the
 * object. SetTile must run first, as Manager.Planting does it.
 */
using UnityEngine;

public class Plant : MonoBehaviour
{
    public bool alive = true;
    public float health;
    private GameObject tile;
    public void SetTile(GameObject hit)
    {
        tile = hit;
    }
    public void Hit(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            tile.GetComponent<Tile>().hasPlant = false;
            tile.GetComponent<Tile>().plant = null;
            alive = false;
            Destroy(gameObject);
        }
    }
}
