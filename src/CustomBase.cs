/*
 * Shared data for customization entries: an ID, a name key, a price and a terminator flag that
 * only subclasses can set.
 */
using UnityEngine;

public abstract class CustomBase
{
    public CustomBase(int id, string keyName, int price)
    {
        isTerminator = false;
        // A null key falls back to the default key name.
        nameKey = (keyName ?? "_ClothColorDefault");
        uniqueID = id;
        starPrice = price;
    }

    public bool isTerminator { get; protected set; }
    public string nameKey { get; protected set; }
    public int uniqueID { get; protected set; }
    public int starPrice { get; protected set; }
}
