/*
 * Keeps a list of Loot entries on a GameObject and tracks whether any remain. Start tags the
 * object and, unless it is already randomized, rolls each entry to a fixed count. AddLoot rolls an
 * incoming entry and merges it by item type. TakeItem removes entries; once the list is empty, it
 * untags the object, drops its collider from GameController's in-range list and can remove the
 * object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LootItem : MonoBehaviour
{
    [Header("Loots")]

    public List<Loot> loot = new List<Loot>();  
    public int money;
    public int xp;

    [Header("Stats")]
    public bool destroyOnEmpty;
    public bool isRandomized;
    public bool skillModified;
    public int lootCountLimiter = 1000;

    [Header("Skills")]
    public Skills skill = Skills.Squirrel;   
    public bool addSkill = true;

    protected virtual void Start()
    {
        gameObject.tag = "Loot";       

        if (!isRandomized)
        {
            RandomizeAll();
        }
    }

    public void RandomizeAll()
    {
        foreach (Loot l in loot)
        {
            RandomizeLoot(l);
        }
    }

    private void RandomizeLoot(Loot ci)
    {

        isRandomized = true;
        int newValue = ci.minCount;
        // Each count above minCount is a separate roll that succeeds with chance percent; for
        // example, min 1, max 4, chance 50 gives 1 plus three 50% rolls, so 1 to 4.
        for (int i = ci.minCount + 1; i <= ci.maxCount; i++)
        {
            if (UnityEngine.Random.Range(0, 100) < ci.chance)
            {
                newValue++;
            }
        }
        ci.minCount = newValue;
        ci.maxCount = newValue;
        // With the range collapsed and chance zeroed, running this again leaves the count
        // unchanged.
        ci.chance = 0;
    }

    /// <summary>
    /// Проверяет есть ли еще лут кроме указанного. Если нет то делает сундук пустым на "перебор"
    /// </summary>
    public void TakeItem(int i)
    {
      
        // если остался только указанный(последний) предмет - значит ничего больше не осталось в сундуке
        //а мы добрали (сейчас) последний. случай с 0 здесь мы не обработаем. 

        loot.RemoveAt(i);
        if (loot.Count == 0)
        {
            gameObject.tag = "Untagged";
            GameController.Instance.lootsInRange.Remove(GetComponent<Collider>());
            if (destroyOnEmpty)
            {
                if (GetComponent<BotController>())
                {
                    GetComponent<BotController>().Disappear();
                }
                else
                    Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Добавляет лут в список лута этого объекта.
    /// </summary>
    public void AddLoot(Loot lt)
    {
        RandomizeLoot(lt);
        foreach (Loot l in loot)
        {
            if (l.item == lt.item)
            {
                // Merges into the existing entry and caps both counts at lootCountLimiter; for
                // example, 900 plus 200 becomes 1000.
                l.maxCount = Mathf.Min(l.maxCount + lt.maxCount, lootCountLimiter);
                l.minCount = Mathf.Min(l.minCount + lt.minCount, lootCountLimiter);
                return;
            }
        }
        loot.Add(lt);
        // Retags the object, because TakeItem untags it when the list empties.
        gameObject.tag = "Loot";
    }

    public void SelfDistruction()
    {
        StartCoroutine(LateDisappear());
    }

    IEnumerator LateDisappear()
    {
        if (GameController.Instance.deathParticlePrefab)
        {
            Instantiate(GameController.Instance.deathParticlePrefab, transform.position, Quaternion.identity);
        }
        // Destroy runs 1.5 seconds after the optional particle spawn.
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
