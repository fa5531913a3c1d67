/*
 * Spawns zombies in scripted waves. The first wave comes after 20 seconds, then one wave every
 * interval, which drops from 30 to 15 seconds across waves 1, 2 and 4. Each wave spawns a fixed
 * list of typeArrays indices, capped in total at zombieMax, and the slider shows zombieSpawned
 * against that cap. After the first wave, every frame checks for Zombie-tagged objects and calls
 * Manager.Win once none remain and the cap is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A type paired with a weight. Start adds the type to probList once per started unit of weight, so
/// 2.5 adds it three times.
/// </summary>
[System.Serializable]
public class ZombieTypeProb
{
    public ZombieType type;
    public float probability;
}
public class ZombieSpawn : MonoBehaviour
{
    private float prepareTime = 20f;
    private float interval = 30f;
    private float timer;
    private bool preparing = true;
    private int wave = 0;
    public Transform[] spawnPoint;
    public GameObject zombie;
    public ZombieType[] typeArrays;
    private List<ZombieType> probList = new List<ZombieType>();
    public ZombieTypeProb[] zombieTypes;
    public int zombieMax;
    public int zombieSpawned;
    public Slider progressBar;
    private bool begin;

    // Start is called before the first frame update
    void Start()
    {
        foreach(ZombieTypeProb zombieType in zombieTypes)
        {
            for(int i=0;i<zombieType.probability; i++)
            {
                probList.Add(zombieType.type);
            }
        }
        progressBar.maxValue = zombieMax;
    }

    // Update is called once per frame
    void Update()
    {
        progressBar.value = zombieSpawned;
        timer += Time.deltaTime;
        // Ends the preparing phase: the first wave spawns, timer restarts from 0 so the second
        // wave waits a full interval, and begin enables the AllClear checks.
        if(timer >= prepareTime && preparing == true)
        {
            SpawnWave();
            timer = 0;
            begin = true;
            preparing = false;
        }
        if(timer >= interval)
        {
            timer = 0;
            if(!preparing)
            {
                Debug.Log(wave);
                SpawnWave();
            }
            
        }
        if (begin)
        {
            AllClear();
        }
    }
    private void SpawnWave()
    {
        // Waves 0 to 9 request 26 zombies in total; any later wave spawns none but still
        // increments wave.
        if(wave == 0)
        {
            SpawnZombie(0);
        }
        else if(wave == 1)
        {
            SpawnZombie(0);
            SpawnZombie(0);
            interval -= 5;
        }
        else if (wave == 2)
        {
            SpawnZombie(0);
            SpawnZombie(0);
            interval -= 5;
        }
        else if (wave == 3)
        {
            SpawnZombie(0);
            SpawnZombie(0);
        }
        else if(wave == 4)
        {
            SpawnZombie(1);
            SpawnZombie(0);
            SpawnZombie(0);
            interval -= 5;
        }
        else if (wave == 5)
        {
            SpawnZombie(0);
            SpawnZombie(0);
            SpawnZombie(1);
        }
        else if (wave == 6)
        {
            SpawnZombie(1);
            SpawnZombie(1);
            SpawnZombie(0);
        }
        else if(wave == 7)
        {
            SpawnZombie(2);
            SpawnZombie(0);
        }
        else if (wave == 8)
        {
            SpawnZombie(2);
            SpawnZombie(2);
            SpawnZombie(0);
        }
        else if (wave == 9)
        {
            SpawnZombie(2);
            SpawnZombie(2);
            SpawnZombie(1);
            SpawnZombie(1);
            SpawnZombie(0);
        }
        wave++;
    }
    private void SpawnZombie(int zomType)
    {
        // Requests past zombieMax are dropped, so a wave may spawn fewer zombies than it lists.
        if(zombieSpawned >= zombieMax)
        {
            return;
        }
        zombieSpawned++;
        Transform point = spawnPoint[Random.Range(0, spawnPoint.Length)];
        int index = Random.Range(0, probList.Count);
        GameObject theZombie = Instantiate(zombie, point.position, Quaternion.identity);
        // The zombie's Start runs later, before its first frame, so the type set here is in place
        // when Start reads its stats.
        theZombie.GetComponent<Zombie>().type = typeArrays[zomType];
        // Passes the whole table so the zombie can fall back to typeArrays[0] at low health.
        theZombie.GetComponent<Zombie>().typeArrays = typeArrays;

    }
    private void AllClear()
    {
        GameObject[] zombieCount = GameObject.FindGameObjectsWithTag("Zombie");
        bool allClear = true;
        // Any Zombie-tagged object found means the level is not clear; dying zombies still count
        // until they are destroyed.
        foreach(GameObject zom in zombieCount)
        {
            if(zom != null)
            {
                allClear = false;
                break;
            }
        }
        if(allClear && zombieSpawned >= zombieMax)
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<Manager>().Win();
        }
    }
}
