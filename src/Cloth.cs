/*
 * Plain data holder pairing a durability value with ClothesStats.
 */
using UnityEngine;

public class Cloth
{
    public float Durability;
    public ClothesStats Stats;
}
