/*
 * Builds market entries: CreateMarketItem parses a row's name as an ItemType, picks one of four
 * tab parents from its integer value, and puts a copy of the prefab named after the row there;
 * Clear empties one tab.
 */
using UnityEngine;

public class MarketContainer : MonoBehaviour
{
    public Transform[] tabs;
    public GameObject marketItemPrefab;

    public void Clear(int tab)
    {
        for (int i = tabs[tab].childCount - 1; i >= 0; i--)
            Destroy(tabs[tab].GetChild(i).gameObject);
    }

    public void CreateMarketItem(FieldMarket row)
    {
        // An unparsable name leaves t at value 0. That matches none of the ranges below, so the
        // entry lands in tab 3.
        System.Enum.TryParse(row.name, out ItemType t);
        int n = (int)t;
        int tab = 3;
        if ((11 <= n && n <= 45) || (306 <= n && n <= 308))
            tab = 0;
        else if (46 <= n && n <= 116)
            tab = 1;
        else if (5 <= n && n <= 6)
            tab = 2;
        GameObject go = Instantiate(marketItemPrefab);
        go.name = row.name;
        go.transform.SetParent(tabs[tab], false);
        go.GetComponent<MarketItem>().Init(row);
    }
}
