/*
 * Declares the item rarity tiers and item kinds as enums.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LefendOfSevenProject
{
    public enum rarity {Common,Rare,Epic,Legend};
    public enum itemType {healingPotion,hillEagleEgg, soulCristal,cheese, batFang,scarab,redFruit};
}
