/*
 * Represents one shop entry. Init binds a FieldMarket row to the ItemType parsed from its name and
 * decides whether the entry is paid in resources or unlocked by watching ads. UpdateUI marks it
 * sold once the backpack holds enough of the priced resource or the remaining ad count reaches
 * zero. Ad views are persisted in PlayerPrefs per item name, so AfterAds and later Init calls both
 * subtract views already watched. Select then acts by the integer range the type falls in, placing
 * a building, spawning a bot in front of the player or opening the skin color window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MarketItem : MonoBehaviour
{
    public FieldMarket item;
    public bool sold = false;

    [Header("References")]
    public Text itemName;
    public Image result;
    public GameObject select;
    public GameObject price;
    public Image priceImage;
    public Text priceText;
    public GameObject reward;
    public Text rewardText;
    public ItemType type;


    /// <summary>
    /// True only when all three costs are zero, e.g. a row with woods 0, stones 0 and leafs 0 is
    /// unlocked by ads.
    /// </summary>
    public bool ForReward()
    {
        return item.leafs == 0 && item.stones == 0 && item.woods == 0;
    }

    public void Init(FieldMarket it)
    {
        item = it;
        type = ItemType.None;
        Enum.TryParse(it.name, out type);
        // The return matters because Destroy only takes effect later in the frame, and the UI
        // setup below would otherwise still run.
        if (type == ItemType.None)
        {
            print("destroy item " + it.name);
            Destroy(gameObject);
            return;
        }
        itemName.text = it.itemName;
        result.sprite = ItemsSetup.Instance.GetItemSprite(type);

        if( !OldGlobalClass.IsAdsEnabled() )
            item.ads = 0;

        // With rate reward1 at zero, the entry is selectable at once and needs no ads.
        if (OldGlobalClass.GetRate( "reward1", false ) == 0)
        {
            select.SetActive(true);
            item.ads = 0;
        }
        else
        {
            select.SetActive(false);
            if (ForReward())
            {
                price.SetActive(false);
                reward.SetActive(true);
                // Ad entries always need exactly one view; after the subtraction below, one stored
                // view gives 1 - 1 = 0 and UpdateUI marks the entry sold.
                item.ads = 1;
            }
            else
            {
                price.SetActive(true);
                reward.SetActive(false);
            }

            // Stored views under MarketAds_ plus the row name are subtracted so the remaining
            // count survives restarts.
            item.ads -= PlayerPrefs.GetInt("MarketAds_" + it.name, 0);
        }

        UpdateUI();
    }

    /// <summary>
    /// Refreshes counts each time the shop is shown, since backpack contents may have changed.
    /// </summary>
    private void OnEnable()
    {
        UpdateUI();
    }

    public void OpenNoMoney()
    {
        NoMoneyWindow.Instance.OpenWindow(this);
    }

    public void TapEarnedShop()
    {
        AnalyticsManager.Instance.pSetEventStr("Tap Reward Shop");
    }

    /// <summary>
    /// Nothing here resets sold or hides select again, so once unlocked the entry stays unlocked
    /// for this instance.
    /// </summary>
    public void UpdateUI()
    {
        if (ForReward())
        {
            if (item.ads == 0)
            {
                sold = true;
                reward.SetActive(false);
                select.SetActive(true);
            }
        }
        else
        {
            ItemType type = ItemType.None;
            int count = 0;
            // Only the first non-zero cost, in the order woods, stones, leafs, is shown and
            // compared. For example, woods 10 and stones 5 with 12 wood held shows "12 / 10" and
            // counts as sold.
            if (item.woods > 0)
            {
                type = ItemType.Wood;
                count = item.woods;
            }
            else if (item.stones > 0)
            {
                type = ItemType.Stone;
                count = item.stones;
            }
            else if(item.leafs > 0)
            {
                type = ItemType.Leaf;
                count = item.leafs;
            }

            priceImage.sprite = ItemsSetup.Instance.GetItemSprite(type);
            priceText.text = string.Format("{0} / {1}", InventoryBackpack.Instance.GetItemCount(type), count);
            if (InventoryBackpack.Instance.GetItemCount(type) >= count)
            {
                sold = true;
                price.SetActive(false);
                select.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Decrementing the local counter while incrementing the stored one keeps item.ads equal to the
    /// initial count minus stored views, matching Init.
    /// </summary>
    public void AfterAds()
    {
        item.ads--;
        int ads = PlayerPrefs.GetInt("MarketAds_" + item.name, 0);
        ads++;

        PlayerPrefs.SetInt("MarketAds_" + item.name, ads);
        UpdateUI();
    }

    public void Select()
    {
        AnalyticsManager.Instance.pSetEventKeyVal("Buy Item", item.name);
        // Branches are tried in order using the range helpers below on the integer value of type.
        if (IsBuild((int)type))
        {
            // Uses the first part of the backpack entry for this type; the dictionary indexer
            // throws if the type has no entry.
            InventoryBackpack.Instance.itemsDictionary[type].parts[0].Use();
            GameController.Instance.CloseMarketWindow();
        }
        else if (IsBot((int)type))
        {
            GameObject go = Instantiate(ItemsSetup.Instance.GetStats(type).prefab, GameController.Instance.pltr.position, Quaternion.identity);
            // Parenting briefly to the player expresses the 2-unit forward offset in player space;
            // detaching afterwards keeps that world position.
            go.transform.SetParent(GameController.Instance.pltr);
            go.transform.localPosition = Vector3.forward * 2;
            go.transform.localRotation = Quaternion.identity;
            go.transform.SetParent(null);
            go.GetComponent<BotController>().botType = type;
            GameController.Instance.CloseMarketWindow();

            // Registers the bot with the saver so it is included in its bot list.
            GameController.Instance.saver.botList.Add(go.GetComponent<BotController>());
        }
        else if (IsSkin((int)type))
        {
            // opened window of colors
            DropDownMenu.Instance.OpenWindow(this);
        }
        else if (IsFish((int)type))
        {
            if (GameController.Instance.playerController.GetComponent<SwimmingController>().inWater == true)
            {
                GameObject go = Instantiate(ItemsSetup.Instance.GetStats(type).prefab, GameController.Instance.pltr.position, Quaternion.identity);
                go.transform.SetParent(GameController.Instance.pltr);
                go.transform.localPosition = Vector3.forward * 2;
                go.transform.SetParent(null);
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - 20, go.transform.localPosition.z);
                go.transform.localRotation = Quaternion.identity;

                GameController.Instance.CloseMarketWindow();
            }
        }
        else if (IsFishingPod((int)type))
        {
            WeaponController.Instance.weapons[4].weaponModelObject.SetActive(false);
            WeaponController.Instance.weapons[4].weaponModelObject = ItemsSetup.Instance.GetStats(type).prefab;
            foreach (Weapon w in WeaponController.Instance.weapons)
            {
                w.weaponModelObject.SetActive(false);
            }
            WeaponController.Instance.weapons[4].weaponModelObject.SetActive(true);
            GameController.Instance.Equip(ItemType.FishingPole);
        }
    }

    private bool IsBuild(int n)
    {
        // Both bounds are inclusive, e.g. 45 and 306 match while 46 does not.
        return (11 <= n && n <= 45) || 306 <= n && n <= 308;
    }

    private bool IsBot(int n)
    {
        return 46 <= n && n <= 116;
    }

    private bool IsSkin(int n)
    {
        return 5 <= n && n <= 6;
    }

    private bool IsFish(int n)
    {
        return false;
    }

    private bool IsFishingPod(int n)
    {
        return false;
    }

    /// <summary>
    /// Grants the entry's resource costs as loot and clears its ad count, then refreshes so it
    /// shows as sold.
    /// </summary>
    public void Debug_buy()
    {
        sold = true;
        item.ads = 0;
        GameController.Instance.LootTheItem(ItemType.Wood, item.woods, true);
        GameController.Instance.LootTheItem(ItemType.Stone, item.stones, true);
        GameController.Instance.LootTheItem(ItemType.Leaf, item.leafs, true);

        UpdateUI();
    }
}
