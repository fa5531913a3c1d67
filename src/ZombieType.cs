/*
 * An asset holding one kind of zombie's stats, hit sounds and sprites; Zombie copies health,
 * speed, range, bite cooldown and damage from it in Start.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New ZombieType",menuName = "Zombie")]
public class ZombieType : ScriptableObject
{
    public float health;
    public float speed;
    public float range;
    public float eatCoolDown;
    public float damage;
    public AudioClip[] hitClips;
    public Sprite sprite;
    public Sprite normalSprite;
    public Sprite deathSprite;

}
