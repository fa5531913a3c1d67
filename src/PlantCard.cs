/*
 * Clicking the card asks the Manager, found by the GameManager tag, to select this card's plant,
 * sprite and price when suns cover the price. OnValidate runs when inspector values change in the
 * editor, and it syncs the icon and price label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PlantCard : MonoBehaviour
{
    private float timer;
    public Sprite plantSprite;
    public GameObject plantObject;
    public Image icon;
    public int price;
    public TextMeshProUGUI priceText;
    private GameObject gms;
    private void Start()
    {
        gms = GameObject.FindGameObjectWithTag("GameManager");
        GetComponent<Button>().onClick.AddListener(BuyPlant);
    }
    public void BuyPlant()
    {
        // currentPlant holds the starting placeholder when nothing is selected, so buying also
        // fails while that placeholder is unset.
        if(gms.GetComponent<Manager>().suns >= price && gms.GetComponent<Manager>().currentPlant)
        {
            Debug.Log("buyplant");
            gms.GetComponent<Manager>().BuyPlant(plantObject, plantSprite, price);
        }
    }
    private void OnValidate()
    {
        if (plantSprite != null)
        {
            priceText.text = price.ToString();
            icon.enabled = true;
            icon.sprite = plantSprite;
        }
        else
        {
            icon.enabled = false;
        }
    }
}
