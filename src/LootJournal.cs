/*
 * Lazily found singleton feed of loot messages: AddText spawns an item under this object, shown
 * with an icon, or with widened text and the icon hidden when none is given. Once more than three
 * children exist, new items are queued hidden; DeleteItem destroys one item and reveals the oldest
 * queued one.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootJournal : MonoBehaviour
{
    private static LootJournal _instance;
    public static LootJournal Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<LootJournal>();
            return _instance;
        }
    }

    Queue<LootJournalItem> messages;


    [Header("References/Prefab")]
    public Object lootJournalItem;
    float MAX_MESSAGES_SIZE = 3;
    [Header("Stats")]
    public float lifetime = 3;
    void Start()
    {
        messages = new Queue<LootJournalItem>(); 
    }

    public void AddText(string txt)
    {
        // Passing null explicitly picks the two-parameter overload; AddText(txt) alone would
        // resolve to this method again.
        AddText(txt, null);
    }

    public void AddText(string str, Sprite image = null)
    {
        var itemObject = (GameObject)Instantiate(lootJournalItem, Vector3.zero, Quaternion.identity);
        var item = itemObject.GetComponent<LootJournalItem>();
        item.text.text = str;
        item.lifetime = lifetime;
        if (image == null)
        {
            var vec2 = item.text.GetComponent<RectTransform>().offsetMin;
            vec2.x = 0;
            item.text.GetComponent<RectTransform>().offsetMin = vec2;
            item.imag.transform.parent.gameObject.SetActive(false);
        }
        else
            item.imag.sprite = image;
        
        itemObject.transform.SetParent(transform);
        itemObject.transform.localScale = Vector3.one;

        // The new item is already a child and hidden queued items still count, so while the queue
        // is non-empty every new item waits in it.
        if (transform.childCount > MAX_MESSAGES_SIZE)
        {
            messages.Enqueue(item);
            item.gameObject.SetActive(false);
        }
    }

    public void DeleteItem(LootJournalItem it)
    {
        Destroy(it.gameObject);
        if (messages.Count > 0)
            messages.Dequeue().gameObject.SetActive(true);
    }

}
