/*
 * Tracks a bot's health; a hit that drops it to zero or below removes the bot from the saver's bot
 * list and destroys its object.
 */
using UnityEngine;

public class BotController : MonoBehaviour
{
    public ItemType botType;
    public float health = 100;

    public void GetHit(float damage)
    {
        health -= damage;
        if (health <= 0)
            Disappear();
    }

    public void Disappear()
    {
        GameController.Instance.saver.botList.Remove(this);
        Destroy(gameObject);
    }
}
