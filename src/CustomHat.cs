/*
 * Describes one hat choice: each type other than None gets a unique ID of 100 plus its enum value,
 * a name key and a star price, while None or the protected constructor yields a terminator entry.
 * getTypeForUniqueId turns such an ID back into a type when saved customizations are loaded.
 */
using UnityEngine;

public class CustomHat : CustomBase {

    public enum HatType
    {
        None = 0,
        Army,
        Bandana,
        Cap,
        Cowboy,
        Pudel,   
        Schleife
    }
	
    #region accesor
    public HatType hatType { get; private set; }
    #endregion


    #region initialisation
    protected CustomHat() : base(0, null, 0) { 
        hatType = HatType.None;
        isTerminator = true;
    }

    public CustomHat(HatType type) : base(0, null, 0) { 

        hatType = type;

        if (hatType == HatType.None)
        {
            // generate terminator
            isTerminator = true;
        }
        else
        {
            // Example: Cowboy (4) gets ID 104, while the catalogue entries for every other slot
            // use IDs below 100.
            uniqueID = 100 + (int)type;

            switch (type)
            {
                case HatType.Army:
                    nameKey = "_HatTypeArmy";
                    starPrice = 500;
                    break;
                case HatType.Bandana:
                    nameKey = "_HatTypeBandana";
                    starPrice = 500;
                    break;
                case HatType.Cap:
                    nameKey = "_HatTypeCap";
                    starPrice = 500;
                    break;
                case HatType.Cowboy:
                    nameKey = "_HatTypeCowboy";
                    starPrice = 500;
                    break;
                case HatType.Pudel:
                    nameKey = "_HatTypePompom";
                    starPrice = 500;
                    break;
                case HatType.Schleife:
                    nameKey = "_HatTypeTopknot";
                    // This is the only free hat, and PlayerCustomization gives it to girls who
                    // have no other hat.
                    starPrice = 0;
                    break;
            }
        }
    }

    public static CustomHat getTerminator() {
        var c = new CustomHat();
        c.isTerminator = true;
        return c;
    }

    public static CustomHat.HatType getTypeForUniqueId(int id)
    {

        // Example: 104 becomes 4, which is Cowboy; a saved 0 for no hat becomes -100, and 107
        // becomes 7, and both of those return None.
        id -= 100;

        if (id > 0 && id <= (int)HatType.Schleife)
            return (HatType)id;
        else
            return HatType.None;
    }
    #endregion

}

/* EOF */
