/*
 * Scriptable asset shared across scenes, holding sound, mode, level, vehicle and prices.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="GameData", menuName ="GameData")]
public class GameData : ScriptableObject
{
    public bool sound;
    public int mode;
    public int currentLevel;
    public int currentCar;
    public int[] carPrice;
}
