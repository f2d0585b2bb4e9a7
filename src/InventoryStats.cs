/*
 * Shows the player's health, energy, food, oxygen and gold, refreshing when enabled and then every
 * three seconds; timer is -1 after disable so the countdown stays off until OnEnable resets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryStats : MonoBehaviour
{
    public Text Health;
    public Text Energy;
    public Text Food;
    public Text Oxygen;
    public Text Gold;
    const float TIMER_INTERVAL = 3f;
    float timer;
    void OnEnable()
    {
        UpdateStats();
        timer = 0;
    }
    void OnDisable()
    {
        timer = -1;
    }

    void Update()
    {
        if (timer >= 0)
        {
            timer += Time.deltaTime;
            if (timer > TIMER_INTERVAL)
            {
                timer = 0;
                UpdateStats();
            }
        }
    }

    public void UpdateStats()
    {
        // Null checks let any subset of these Text fields be left unassigned.
        if (Health)
            Health.text = string.Format("{1}/{2}", "Health", ((int)GameController.Instance.playerData.healthCurrent).ToString(), GameController.Instance.playerData.healthMax);
        if (Energy)
            Energy.text = string.Format("{1}/{2}", "Energy", ((int)GameController.Instance.playerData.energyCurrent).ToString(), GameController.Instance.playerData.energyMax);
        if (Food)
            Food.text = string.Format("{1}/{2}", "Food", ((int)GameController.Instance.playerData.fulnessCurrent).ToString(), GameController.Instance.playerData.fulnessMax);
        if (Oxygen)
            Oxygen.text = string.Format("{1}/{2}", "Oxygen", ((int)GameController.Instance.playerData.oxygenCurrent).ToString(), GameController.Instance.playerData.oxygenMax);
        if (Gold)
            Gold.text = string.Format("{0}", GameController.Instance.playerData.scores.ToString());
    }
}
