/*
 * Holds the fixed catalogue of customization items for each slot as static lists; each list is
 * built on its first request and kept in its field, so later calls return the same list and the
 * same item instances. PlayerCustomization finds saved items by matching uniqueID against these
 * lists, so an entry whose ID changes no longer matches values saved before. Every ID stays below
 * 1000, which PlayerCustomization.GetId needs because it packs the slots three digits apart.
 */
using UnityEngine;
using System.Collections.Generic;
using SpitNRun;

public static class PlayerCustomizationItems {
	
	/// <summary>
	/// One hair list serves both genders, and getHairs ignores its argument.
	/// </summary>
	static private List<CustomHair> hairs = null;
	
	/// <summary>
	/// Shorts are split by gender: the boy list uses IDs 91 to 96 and clothGirl uses IDs 31 to 36.
	/// </summary>
	static private List<CustomShort> shortBoy = null;
	static private List<CustomShort> clothGirl = null;
	
	/// <summary>
	/// Hand items use IDs 51 to 56 for boys and 41 to 46 for girls.
	/// </summary>
	static private List<CustomHand> handBoy = null;
	static private List<CustomHand> handGirl = null;
	
	/// <summary>
	/// A single shoe list serves both genders, and getShoe ignores its argument.
	/// </summary>
	static private List<CustomShoe> shoes = null;
	
	/// <summary>
	/// Both hat lists hold the same five types, and neither one contains Schleife or None.
	/// </summary>
	static private List<CustomHat> hatsBoy = null;
	static private List<CustomHat> hatsGirl = null;
	////////////////////////////////////////////////////////////////////////////////////////
	
	static public List<CustomHat> getHat(Gender gender)
	{
		// Any gender other than Boy gets the girl list. The cached list itself is returned, so a
		// caller that adds or removes entries changes it for every later caller.
		if(gender == Gender.Boy)
		{
			if(hatsBoy == null)
			{
				hatsBoy = new List<CustomHat>();
	
				// The order of these calls sets the order of the entries. The IDs come from
				// CustomHat, so Cap is 103, Cowboy 104, Army 101, Bandana 102 and Pudel 105.
				hatsBoy.Add(new CustomHat(CustomHat.HatType.Cap));
				hatsBoy.Add(new CustomHat(CustomHat.HatType.Cowboy));
				hatsBoy.Add(new CustomHat(CustomHat.HatType.Army));
				hatsBoy.Add(new CustomHat(CustomHat.HatType.Bandana));
				hatsBoy.Add(new CustomHat(CustomHat.HatType.Pudel));
			}
			return hatsBoy;
		}
		else
		{
			if(hatsGirl == null)
			{
				hatsGirl = new List<CustomHat>();
				
				hatsGirl.Add(new CustomHat(CustomHat.HatType.Cap));
				hatsGirl.Add(new CustomHat(CustomHat.HatType.Cowboy));
				hatsGirl.Add(new CustomHat(CustomHat.HatType.Army));
				hatsGirl.Add(new CustomHat(CustomHat.HatType.Bandana));
				hatsGirl.Add(new CustomHat(CustomHat.HatType.Pudel));
			}
			return hatsGirl;
		}
	}

	/// <summary>
	/// This follows the same lazy pattern as getHat: it returns the boy list or, for any other
	/// gender, the girl list, each built on the first call; every hand item costs 200.
	/// </summary>
	static public List<CustomHand> getHands(Gender gender)
	{
		if(gender == Gender.Boy)
		{
			if(handBoy == null)
			{
				handBoy = new List<CustomHand>();
				
				// Position in the list and ID are independent: White comes first but has ID 55,
				// and lookups elsewhere match on uniqueID, not on index.
				handBoy.Add(new CustomHand(55, "_ClothColorWhite", 200, new Vector3( 1.0f, -0.4841832f, 0.1038324f)));
				handBoy.Add(new CustomHand(53, "_ClothColorBlack", 200, new Vector3( 0.0f, -1.0f, -1.0f)));
				handBoy.Add(new CustomHand(54, "_ClothColorOlive", 200, new Vector3( 0.5637894f, 0.407177f, -0.1954705f)));
				handBoy.Add(new CustomHand(52, "_ClothColorYellow", 200, new Vector3( 0.53242f, 0.5794351f, 0.09485793f)));
				handBoy.Add(new CustomHand(51, "_ClothColorOrange", 200, new Vector3( 0.4824214f, 1.0f, 0.08910477f)));
				handBoy.Add(new CustomHand(56, "_ClothColorViolet", 200, new Vector3( 0.2374409f, 0.2530473f, 0.007054448f)));
			}
			
			return handBoy;
		}
		else
		{
			if(handGirl == null)
			{
				handGirl = new List<CustomHand>();
				
				// The girl list reuses name keys such as _ClothColorBlack and _ClothColorOlive
				// with other IDs and vectors, so the ID, not the key, tells the entries apart.
				handGirl.Add(new CustomHand(41, "_ClothColorYellow", 200, new Vector3( 0.3667624f, 0.7885402f, 0.3980337f)));
				handGirl.Add(new CustomHand(42, "_ClothColorBlack", 200, new Vector3( 1.0f, 0.7577227f, -0.4006751f)));
				handGirl.Add(new CustomHand(43, "_ClothColorBlue", 200, new Vector3( 0.8723841f, 0.3804578f, 0.3699352f)));
				handGirl.Add(new CustomHand(44, "_ClothColorGreen", 200, new Vector3( 0.6025881f, 0.4598677f, 0.2973436f)));
				handGirl.Add(new CustomHand(45, "_ClothColorRed", 200, new Vector3( 0.2255679f, 0.5574052f, 0.4589996f)));
				handGirl.Add(new CustomHand(46, "_ClothColorOlive", 200, new Vector3( 0.5912072f, -0.03511375f, 0.06139922f)));
			}
			return handGirl;
		}
	}
	
	static public List<CustomShoe> getShoe(Gender gender)
	{
			if(shoes == null)
			{
				shoes = new List<CustomShoe>();
				
				// Name keys need not be unique: IDs 61 and 70 both use _ClothColorGreen and differ
				// only in ID and colour vectors. Every shoe costs 400.
				shoes.Add(new CustomShoe(65, "_ClothColorWhite", 400, new Vector3( 1.0f, -0.5590096f, -0.1978448f), new Vector3( 0.0f, -0.650923f, -1.0f)));
				shoes.Add(new CustomShoe(63, "_ClothColorBlack", 400, new Vector3( 0.0f, -1.0f, -0.7364306f), new Vector3( 0.0f, -1.0f, -0.158358f)));
				shoes.Add(new CustomShoe(62, "_ClothColorYellow", 400, new Vector3( 0.5672771f, 0.248594f, -0.1005723f), new Vector3( 0.5864301f, 0.01667082f, -0.2099332f)));
				shoes.Add(new CustomShoe(64, "_ClothColorOlive", 400, new Vector3( 0.6272975f, 0.05927169f, -0.3631178f), new Vector3( 0.01207897f, -0.3109785f, -0.2991954f)));
				shoes.Add(new CustomShoe(61, "_ClothColorGreen", 400, new Vector3( 0.9147487f, 0.5964987f, -0.2341309f), new Vector3( 0.04050173f, 0.3966544f, 0.1616571f)));
				shoes.Add(new CustomShoe(70, "_ClothColorGreen", 400, new Vector3( 0.7721661f, 0.2206525f, -0.2538348f), new Vector3(0.1353119f,-0.2152933f,-0.114377f)));
				shoes.Add(new CustomShoe(66, "_ClothColorViolet", 400, new Vector3( 0.2948998f, 0.7550821f, -0.454271f), new Vector3(0.1275877f,-0.238585f,0.07370591f)));
				shoes.Add(new CustomShoe(67, "_ClothColorBlue", 400, new Vector3( 0.04530117f, 0.1384447f, -0.1190163f), new Vector3(0.09795216f,0.7867285f,0.1800221f)));
				shoes.Add(new CustomShoe(71, "_ClothColorRed", 400, new Vector3( 0.4184085f, 0.2279832f, -0.1448686f), new Vector3(1.0f,-0.4179644f,0.3107318f)));
			}
			return shoes;
	}

	/// <summary>
	/// There are ten hair entries, each at price 500; the IDs run from 11 to 21 with 18 unused, and
	/// they are not in numeric order.
	/// </summary>
	static public List<CustomHair> getHairs(Gender gender)
	{
		if(hairs == null)
		{
			hairs = new List<CustomHair>();
			
            hairs.Add(new CustomHair(12, "_HairColorBlonde", 500, new Vector3( 0.1669377f, 0.4557184f, 0.02506423f)));
            hairs.Add(new CustomHair(13, "_ClothColorBlack", 500, new Vector3( 0.0f, -0.2766975f, -0.7037714f)));
            hairs.Add(new CustomHair(11, "_ClothColorOrange", 500, new Vector3( 0.1249278f, 0.6173755f, 0.0f)));
            hairs.Add(new CustomHair(21, "_ClothColorRed", 500, new Vector3( 0.04514351f, 0.5908639f, 0.02979338f)));
            hairs.Add(new CustomHair(16, "_ClothColorViolet", 500, new Vector3( 0.9209164f, 0.3589003f, 0.01146758f)));
            hairs.Add(new CustomHair(19, "_ClothColorBlue", 500, new Vector3( 0.6373866f, 0.454192f, 0.009654999f)));
            hairs.Add(new CustomHair(14, "_ClothColorOlive", 500, new Vector3( 0.2284361f, 0.1953909f, -0.2930478f)));
            hairs.Add(new CustomHair(20, "_ClothColorGreen", 500, new Vector3( 0.3676886f, 0.2359041f, -0.06143898f)));
            hairs.Add(new CustomHair(15, "_ClothColorGray", 500, new Vector3( 0.7043822f, -0.345884f, -0.2750375f)));
            hairs.Add(new CustomHair(17, "_ClothColorWhite", 500, new Vector3( 0.5834939f, -0.285244f, 0.02553725f)));

		}
		return hairs;
	}

	static public List<CustomShort> getShorts(Gender gender)
	{
		// Boy gets shortBoy, and any other gender gets clothGirl.
		if(gender == Gender.Boy)
		{
			if(shortBoy == null)
			{
				shortBoy = new List<CustomShort>();
				
				// Each entry takes two colour vectors, which CustomShort stores as hsvShortA and
				// hsvShortB.
				shortBoy.Add(new CustomShort(91, "_ClothColorCyan", 400, new Vector3( 0.3866444f, 0.170051f, -0.1849087f), new Vector3( 0.9531143f, 0.9022365f, 0.0f)));
				shortBoy.Add(new CustomShort(92, "_ClothColorBlue", 400, new Vector3( 0.5169125f, 0.8293686f, 0.0f), new Vector3( 0.01909392f, 0.9514592f, 0.0f)));
				shortBoy.Add(new CustomShort(93, "_ClothColorBlack", 400, new Vector3( 0.09160696f, -0.9143394f, -1.0f), new Vector3( 0.8864532f, 0.6753458f, 0.0f)));
				shortBoy.Add(new CustomShort(94, "_ClothColorOlive", 400, new Vector3( 0.102602f, -0.02766526f, -0.2767329f), new Vector3( 0.0f, 1.0f, -0.5908241f)));
				shortBoy.Add(new CustomShort(95, "_ClothColorWhite", 400, new Vector3( 0.5519668f, -1.0f, 0.09485793f), new Vector3( 0.3705262f, -0.604933f, -1.0f)));
				shortBoy.Add(new CustomShort(96, "_ClothColorViolet", 400, new Vector3( 0.7951418f, 0.1792336f, 0.06108415f), new Vector3( 1.0f, 1.0f, 0.6909633f)));
			}
			return shortBoy;
			
		}
		else
		{
			if(clothGirl == null)
			{
				clothGirl = new List<CustomShort>();
				
				// Girl entries use IDs 31 to 36, and all shorts, for either gender, cost 400.
				clothGirl.Add(new CustomShort(31, "_ClothColorRose", 400, new Vector3( 0.2565073f, 0.3786839f, 0.2342376f), new Vector3( 0.72655f, 0.765002f, 0.4357491f)));
				clothGirl.Add(new CustomShort(32, "_ClothColorBlack", 400, new Vector3( 0.07686778f, 0.4833831f, -0.6645192f), new Vector3( 0.1291248f, 0.5125967f, -0.4969405f)));
				clothGirl.Add(new CustomShort(33, "_ClothColorBlue", 400, new Vector3( 0.05044365f, 0.2982892f, 0.3271757f), new Vector3( 0.269067f, -0.08122253f, 0.4053633f)));
				clothGirl.Add(new CustomShort(34, "_ClothColorGreen", 400, new Vector3( 0.7421164f, 0.6597911f, 0.01450241f), new Vector3( 0.3816717f, 0.2725431f, 0.008276224f)));
				clothGirl.Add(new CustomShort(35, "_ClothColorRed", 400, new Vector3( 0.4177472f, 1.0f, 0.1080208f), new Vector3( 0.193046f, 0.7531232f, 0.01378191f)));
				clothGirl.Add(new CustomShort(36, "_ClothColorOlive", 400, new Vector3( 0.5304097f, 0.7380179f, 0.1717459f), new Vector3( 0.5886369f, -0.1809278f, -0.1580315f)));
			}
			return clothGirl;
			
		}
	}

    
}
