/*
 * Defines the DataType enum, which labels data as none, villager, building, house or shop.
 */
using GameData.Domains.Character;
using GameData.Domains.Item;
using GameData.Domains.World;
using GameData.Domains.Map;
using GameData.Domains.Taiwu;
using GameData.UtilityDataTypes;
using GameData.Utilities;
using GameData.Domains.Item.Display;
using GameData.Domains.TaiwuEvent.DisplayEvent;
using GameData.ArchiveData;
using Config;
using UnityEngine;
using UnityEngine.UI;
namespace CaldaNia
{
    public enum DataType
    {
        None,
        Villager,
        Building,
        House,
        Shop,
        /// <summary>
        /// Count gets the value 5, one past Shop, because members number from zero.
        /// </summary>
        Count
    }
}
