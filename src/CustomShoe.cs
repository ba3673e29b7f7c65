/*
 * A shoe catalogue entry: the ID, name key and price go to CustomBase, and the entry adds two
 * colour vectors; the protected constructor, reached through getTerminator, builds a terminator
 * whose vectors are zero.
 */
using UnityEngine;

public class CustomShoe : CustomBase {

    #region acessors
    public Vector3 hsvShoeA { get; private set; }
    public Vector3 hsvShoeB { get; private set; }
    #endregion

    #region intialisierung
    protected CustomShoe() : base(0, null, 0) { 
        hsvShoeA = Vector3.zero;
        hsvShoeB = Vector3.zero;
        isTerminator = true;
    }

    public CustomShoe(int id, string keyName, int price, Vector3 shoeAHSV, Vector3 shoeBHSV) : base(id, keyName, price) { 
        hsvShoeA = shoeAHSV;
        hsvShoeB = shoeBHSV;
    }

    public static CustomShoe getTerminator() {
        var c = new CustomShoe();
        c.isTerminator = true;
        return c;
    }
    #endregion
}
