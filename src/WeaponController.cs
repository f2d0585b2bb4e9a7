/*
 * Singleton holding the weapon list and the current weapon; it finds a weapon's index by item type
 * and shows the current weapon's durability ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponController : MonoBehaviour
{
    private static WeaponController _instance;
    public static WeaponController Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<WeaponController>();
            return _instance;
        }
    }

    public Weapon[] weapons;
    public Weapon currentWeapon;
    public Image durabilityBar;

    public int GetNumber(ItemType type)
    {
        // The first weapon with the type wins; -1 means none, which Equip treats as nothing to do.
        for (int i = 0; i < weapons.Length; i++)
            if (weapons[i].itemType == type)
                return i;
        return -1;
    }

    public Weapon GetWeapon(int i)
    {
        return weapons[i];
    }

    public void UpdateInterface()
    {
        // For example, durability 25 of 100 fills a quarter of the bar.
        if (durabilityBar && currentWeapon != null)
            durabilityBar.fillAmount = currentWeapon.durability / currentWeapon.durabilityMax;
    }
}
