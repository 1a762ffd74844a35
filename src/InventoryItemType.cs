/*
 * Defines two inventory item kinds with fixed integer values.
 */
using UnityEngine;

public enum InventoryItemType
{
    /// <summary>
    /// Explicit numbers keep int casts stable if members are reordered.
    /// </summary>
    Coin=0,
    Fuel=1
}
