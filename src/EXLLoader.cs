/*
 * Fetches balance spreadsheets through SheetService once and applies them each time the scene with
 * build index 1 loads. Only a sole loader starts the fetch. It persists across scenes and keeps
 * the start button disabled until BalanceLoaded succeeds and caches the Market, Stats, Animals and
 * Skins rows. OnLevelWasLoaded then empties five MarketContainer sections and refills them from
 * the cached market, bot and skin rows. It also pushes stat rows into the FirstPersonController
 * and PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EXLLoader : MonoBehaviour
{

    [Serializable]
    private struct FieldSkin
    {
        public string name;
        public float value;
    }

    /// <summary>
    /// Row shape for the Stats sheet: a name compared against an expected key and its numeric
    /// value.
    /// </summary>
    [Serializable]
    private struct FieldStat
    {
        public string name;
        public float value;
    }

    private static bool isLoaded = false;
    private static bool isSuccess = false;

    /// <summary>
    /// These arrays stay null until a successful fetch; the Read methods then throw and only log
    /// through their catch blocks.
    /// </summary>
    private FieldMarket[] marketData;
    private FieldMarket[] botsData;
    private FieldMarket[] skinsData;

    private FieldStat[] statsData;

    public Button startGame;

    public string cloudId = "YOUR_SHEET_ID";
    void Awake()
    {
        EXLLoader[] loaders = FindObjectsOfType<EXLLoader>();

        // A loader that arrives with a reloaded scene sees two instances and skips the fetch,
        // leaving the persistent one in charge.
        if (loaders.Length == 1)
        {
            SheetService.Init();
            // The inspector value is replaced here, so the fetch always uses
            // OldGlobalClass.CloudBalanceId.
            cloudId = OldGlobalClass.CloudBalanceId;
            SheetService.FetchBook(cloudId, BalanceLoaded);


            // Persisting keeps the cached rows alive until the market scene loads.
            DontDestroyOnLoad(gameObject);
            startGame.interactable = false;
        }
    }

    void OnLevelWasLoaded()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            MarketContainer mc = FindObjectOfType<MarketContainer>();
            // Sections 0 to 4 are emptied first so that repeated loads of the scene do not stack
            // duplicate items.
            mc.Clear(0);
            mc.Clear(1);
            mc.Clear(2);
            mc.Clear(3);
            mc.Clear(4);
            ReadMarket();
            ReadStats();
            ReadBots();
            ReadSkins();
        }
    }

    /// <summary>
    /// Callback passed to FetchBook; on failure nothing is cached and the start button stays
    /// disabled.
    /// </summary>
    private void BalanceLoaded(string id, bool success)
    {
        if (success)
        {
            startGame.interactable = true;
            marketData = SheetService.ReadSheet<FieldMarket>(cloudId, "Market");
            statsData = SheetService.ReadSheet<FieldStat>(cloudId, "Stats");
            botsData = SheetService.ReadSheet<FieldMarket>(cloudId, "Animals");
            skinsData = SheetService.ReadSheet<FieldMarket>(cloudId, "Skins");

            Debug.Log("<b><color=blue>Таблица Статов загружена</color></b>");
        }
    }

    private void ReadMarket()
    {
        try
        {
            MarketContainer mc = FindObjectOfType<MarketContainer>(); 

            Debug.Log(marketData.Length);

            for (int i = 0; i < marketData.Length; i++)
            {
                mc.CreateMarketItem(marketData[i]);
            }

        }
        catch (Exception e)
        {
            print("Что-то не загрузилось в магазине :с");
            print(e);
        }
    }

    private void ReadBots()
    {

        try
        {
            MarketContainer mc = FindObjectOfType<MarketContainer>();

            for (int i = 0; i < botsData.Length; i++)
            {
                // Rows from the Animals sheet go through the same CreateMarketItem call as
                // ordinary market rows.
                mc.CreateMarketItem(botsData[i]);
            }

        }
        catch (Exception e)
        {
            print("Что-то не загрузилось в магазине :с");
            print(e);
        }
    }

    private void ReadSkins()
    {
        try
        {
            MarketContainer mc = FindObjectOfType<MarketContainer>();

            for (int i = 0; i < skinsData.Length; i++)
            {
                mc.CreateMarketItem(skinsData[i]);
            }

        }
        catch (Exception e)
        {
            print("Что-то не загрузилось в скинах :с");
            print(e);
        }
    }

    /// <summary>
    /// Depends on row order: the first five rows must be jumpHeight, speed, treeHealth, rockHealth
    /// and bushHealth. A row whose name does not match is skipped silently. Fewer than five rows
    /// throws before anything is applied. DEBUG collects one digit per finished step, so a logged
    /// "12" means player stats were set before the failure.
    /// </summary>
    private void ReadStats()
    {
        string DEBUG = string.Empty;
        try
        {
            FieldStat jumpHeight = statsData[0];
            FieldStat speed = statsData[1];
            FieldStat treeHealth = statsData[2];
            FieldStat rockHealth = statsData[3];
            FieldStat bushHealth = statsData[4];

            DEBUG += "1";
            UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpc = FindObjectOfType<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();

            if (jumpHeight.name == "jumpHeight" && fpc != null)
            {
                fpc.m_JumpSpeed = jumpHeight.value;
            }
            if (speed.name == "speed" && fpc != null)
            {
                fpc.m_RunSpeed = speed.value;
            }
            DEBUG += "2";

            if (treeHealth.name == "treeHealth")
            {

                // The cast truncates, e.g. 150.7 is stored as 150; bushHealth is saved under the
                // key leafH.
                PlayerPrefs.SetInt("treeH", (int)treeHealth.value);

            }
            DEBUG += "3";

            if(rockHealth.name == "rockHealth")
            {
                PlayerPrefs.SetInt("rockH", (int)rockHealth.value);
            }
            DEBUG += "4";

            if (bushHealth.name == "bushHealth")
            {
                PlayerPrefs.SetInt("leafH", (int)bushHealth.value);
            }
            DEBUG += "5";

        }
        catch (Exception e)
        {
            print("Что-то не загрузилось в статах :с");
            print(e);
            print(DEBUG);
        }
    }

    public void SelectItem( int i )
    {
    }
}
