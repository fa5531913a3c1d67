/*
 * Per-tile record of whether a plant occupies the tile and which one; Manager sets it and Plant
 * clears it.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public bool hasPlant;
    public GameObject plant;
}
