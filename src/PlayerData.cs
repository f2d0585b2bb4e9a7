/*
 * Serializable player state: level and XP, score, vital stats and flags. PlayerXPAdd raises the
 * level while accumulated XP reaches the threshold.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public int playerXP;
    public int playerLVL = 1;
    public int playerXPtogetLVL = 15;
    public int playerXPtogetLVLprev;
    public int scores;

    public float healthCurrent = 100;
    public float healthMax = 100;
    public float lastHealth = 100;
    public float energyCurrent = 100;
    public float energyMax = 100;
    public float maxEnergyCurrent = 100;
    public float fulnessCurrent = 100;
    public float fulnessMax = 100;
    public float oxygenCurrent = 100;
    public float oxygenMax = 100;
    public float warm2Current;

    public bool nearFire;
    public RecipeList recList;

    public void PlayerXPAdd(int xp)
    {
        playerXP += xp;
        // XP is cumulative and never reset; each new threshold is (int)(level·√level)·15, so level
        // 2 sets 30 and level 3 sets 75. Thus 40 XP from level 1 reaches level 3 in one call.
        while (playerXP >= playerXPtogetLVL)
        {
            playerLVL++;
            playerXPtogetLVLprev = playerXPtogetLVL;
            playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
        }
    }
}
