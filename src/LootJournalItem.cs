using UnityEngine;
using UnityEngine.UI;

public class LootJournalItem : MonoBehaviour
{
    public Image imag;
    public Text text;
    float startTime;
    [HideInInspector]
    public float lifetime;
    // Use this for initialization
    void Start()
    {
        startTime = Time.unscaledTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.unscaledTime > (startTime + lifetime))
        {
            LootJournal.Instance.DeleteItem(this);
            Destroy(gameObject);
        }
    }
}
