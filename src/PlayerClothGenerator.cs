/*
 * Builds a girl player look from four colour-only clothing parts and pushes it to the scene's
 * PlayerCustomizer, so each hue, saturation or value channel can be tuned on its own. Awake must
 * run first: it finds the customizer and creates the starting parts that every setter reads back.
 * Each setter replaces one part with a new instance that copies the channels it does not change,
 * then calls Refresh, which rebuilds the whole customization. Print logs the current colours as
 * constructor text.
 */
using SpitNRun;
using UnityEngine;

public class PlayerClothGenerator : MonoBehaviour {

	/// <summary>
	/// Counter handed to every new part and then incremented, so each part instance gets a distinct
	/// id; Awake resets it to 0, giving the first four parts ids 0 to 3.
	/// </summary>
	int id;
	PlayerCustomization customization;
	PlayerCustomizer customizer;

	CustomHair hair;
	CustomHand hand;
	CustomShort shorts;
	CustomShoe shoes;
	CustomHat hat;

	// Use this for initialization
	void Awake () {
		id = 0;

		// Refresh calls into this customizer, so a PlayerCustomizer must exist in the scene when
		// Awake runs.
		customizer = FindObjectOfType<PlayerCustomizer>();


		// The starting parts have zero colour vectors; setters read their channels back, so these
		// must exist before any setter is called.
		hair = new CustomHair(id++,"",0,Vector3.zero);
		shorts = new CustomShort(id++,"",0,Vector3.zero,Vector3.zero);
		shoes = new CustomShoe(id++,"",0,Vector3.zero,Vector3.zero);
		hand = new CustomHand(id++,"",0,Vector3.zero);

		Refresh();
	}

	void Refresh()
	{
		// A fresh customization is built on every change from the current part fields, with null
		// passed for the last slot.
		customization = new PlayerCustomization(Gender.Girl, hair, shorts, shoes, hand, null);

		customizer.SetCustomization(customization);
	}

	public void SetHairHue(float value)
	{
		// Only the hue channel changes; for example hair (0.1, 0.5, 0.8) with SetHairHue(0.3)
		// becomes (0.3, 0.5, 0.8) under a new id.
		hair = new CustomHair(id++,"",0,new Vector3(value,hair.hsvHair.y,hair.hsvHair.z));
		Refresh();
	}

	public void SetHairSat(float value)
	{
		hair = new CustomHair(id++,"",0,new Vector3(hair.hsvHair.x,value,hair.hsvHair.z));
		Refresh();
	}

	public void SetHairVal(float value)
	{
		hair = new CustomHair(id++,"",0,new Vector3(hair.hsvHair.x,hair.hsvHair.y,value));
		Refresh();
	}

	public void SetShortAHue(float value)
	{
		// Shorts carry two colours, A and B; the A setters rebuild A and copy B unchanged, and the
		// B setters do the reverse.
		shorts = new CustomShort(id++,"",0,new Vector3(value,shorts.hsvShortA.y,shorts.hsvShortA.z),shorts.hsvShortB);
		Refresh();
	}

	public void SetShortASat(float value)
	{
		shorts = new CustomShort(id++,"",0,new Vector3(shorts.hsvShortA.x,value,shorts.hsvShortA.z),shorts.hsvShortB);
		Refresh();
	}

	public void SetShortAVal(float value)
	{
		shorts = new CustomShort(id++,"",0,new Vector3(shorts.hsvShortA.x,shorts.hsvShortA.y,value),shorts.hsvShortB);
		Refresh();
	}

	public void SetShortBHue(float value)
	{
		shorts = new CustomShort(id++,"",0,shorts.hsvShortA,new Vector3(value,shorts.hsvShortB.y,shorts.hsvShortB.z));
		Refresh();
	}

	public void SetShortBSat(float value)
	{
		shorts = new CustomShort(id++,"",0,shorts.hsvShortA,new Vector3(shorts.hsvShortB.x,value,shorts.hsvShortB.z));
		Refresh();
	}

	public void SetShortBVal(float value)
	{
		shorts = new CustomShort(id++,"",0,shorts.hsvShortA,new Vector3(shorts.hsvShortB.x,shorts.hsvShortB.y,value));
		Refresh();
	}

	public void SetShoeAHue(float value)
	{
		// Shoes follow the same two-colour pattern as shorts.
		shoes = new CustomShoe(id++,"",0,new Vector3(value,shoes.hsvShoeA.y,shoes.hsvShoeA.z),shoes.hsvShoeB);
		Refresh();
	}

	public void SetShoeASat(float value)
	{
		shoes = new CustomShoe(id++,"",0,new Vector3(shoes.hsvShoeA.x,value,shoes.hsvShoeA.z),shoes.hsvShoeB);
		Refresh();
	}

	public void SetShoeAVal(float value)
	{
		shoes = new CustomShoe(id++,"",0,new Vector3(shoes.hsvShoeA.x,shoes.hsvShoeA.y,value),shoes.hsvShoeB);
		Refresh();
	}

	public void SetShoeBHue(float value)
	{
		shoes = new CustomShoe(id++,"",0,shoes.hsvShoeA,new Vector3(value,shoes.hsvShoeB.y,shoes.hsvShoeB.z));
		Refresh();
	}

	public void SetShoeBSat(float value)
	{
		shoes = new CustomShoe(id++,"",0,shoes.hsvShoeA,new Vector3(shoes.hsvShoeB.x,value,shoes.hsvShoeB.z));
		Refresh();
	}

	public void SetShoeBVal(float value)
	{
		shoes = new CustomShoe(id++,"",0,shoes.hsvShoeA,new Vector3(shoes.hsvShoeB.x,shoes.hsvShoeB.y,value));
		Refresh();
	}

	public void SetHandHue(float value)
	{
		// The hand has one colour, handled like the hair.
		hand = new CustomHand(id++,"",0,new Vector3(value,hand.hsvHand.y,hand.hsvHand.z));
		Refresh();
	}

	public void SetHandSat(float value)
	{
		hand = new CustomHand(id++,"",0,new Vector3(hand.hsvHand.x,value,hand.hsvHand.z));
		Refresh();
	}

	public void SetHandVal(float value)
	{
		hand = new CustomHand(id++,"",0,new Vector3(hand.hsvHand.x,hand.hsvHand.y,value));
		Refresh();
	}

	string printVector3(Vector3 input)
	{
		// Formats a vector as C# constructor text, for example (0.5, 1, 0) gives
		// "Vector3(0.5f,1f,0f)".
		return "Vector3("+input.x.ToString()+"f,"+ input.y.ToString()+"f,"+ input.z.ToString()+"f)";
	}

	public void Print()
	{
		// Shorts and shoes print two vectors each, matching their two colour channels; the result
		// is written to the Unity console.
		string output = "Hair: \nnew CustomHair(XX, \"name\", new "+printVector3(hair.hsvHair)+")\n";
		output += "Hand: \nnew CustomHand(XX, \"name\", new "+printVector3(hand.hsvHand)+")\n";
		output += "Short: \nnew CustomShort(XX, \"name\", new "+printVector3(shorts.hsvShortA)+", new "+printVector3(shorts.hsvShortB)+")\n";
		output += "Shoe: \nnew CustomShoe(XX, \"name\", new "+printVector3(shoes.hsvShoeA)+", new "+printVector3(shoes.hsvShoeB)+")\n";

		Debug.Log(output);
	}
}
