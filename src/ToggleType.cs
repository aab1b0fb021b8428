/*
 * Defines ToggleType with two toggles, auto-upgrade and batch processing.
 */
using GameData.UtilityDataTypes;
namespace CaldaNia
{
    internal enum ToggleType
    {
        AutoUpgrade,
        BatchProcess,
        Count
    }
}
