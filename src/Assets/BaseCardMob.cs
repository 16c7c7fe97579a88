/*
 * Defines enums for card elements, mob kinds and passive trigger timings, plus a ScriptableObject
 * asset type that stores one mob card's settings. These settings are its element, trigger timing,
 * cost, attack and armor stats split into base, equipment, potion and malus parts, health,
 * protection, text and sprite. The Header and Space attributes only change the Inspector layout.
 */
using UnityEngine;

public enum AllElements
{
    None,
    Overworld,
    Nether,
    Ocean,
    End,
}

public enum AllMobs
{
    Zombie,
    Skeleton,
    
}

public enum Timings
{
    Nothing,
    OnPlaced,
    OnTurnBegin,
    OnAttackAMob,
    OnAttackAPlayer,
    OnAttacked,
    OnTurnEnd,
    OnKilled
}



/// <summary>
/// This adds a ScriptableObjects/Mob entry to the editor's Create menu, with Data as the default
/// file name for new assets.
/// </summary>
[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Mob", order = 1)]
public class BaseCardMob : ScriptableObject
{
    public int nbBase;
    [Header("========== TYPE ==========")]
    public AllElements ElementCard;
    [Space(10)]
    public Timings PassifTiming;
    [Space(10)]
    public AllMobs Mob;
    [Header("========== STATS ==========")]
    public int CoutValue;
    [Space(10)]
    public int AttackTotal;
    public int AttackValue;
    public int AttackBonusEquipement;
    public int AttackBonusPotion;
    public int AttackMalus;
    [Space(10)]
    public int ArmorTotal;
    public int ArmorValue;
    public int ArmorBonusEquipement;
    public int ArmorBonusPotion;
    public int ArmorMalus;
    [Space(10)]
    public int HealthValue;
    public int HealthMax;
    [Space(10)]
    public int ProtectionValue;
    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    public bool isActif;
    [TextArea]
    public string PassifActifText;
    public int CoutActif;
    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;
}
