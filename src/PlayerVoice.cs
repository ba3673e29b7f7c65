/*
 * Plays the player's voice sounds by passing a fixed sound name for each event to
 * GameManager.PlaySound. The sound chosen depends only on which method is called. Every method
 * takes a gender that defaults to Boy, and the same name is sent for either value.
 */
using UnityEngine;
using SpitNRun;

/// <summary>
/// Static, so callers use it without an instance or any setup.
/// </summary>
public static class PlayerVoice
{
    public static void PlaySalivaCollect(Gender gender = Gender.Boy)
    {
        GameManager.PlaySound("plSaliva");
    }
	
	public static void PlaySpitOut(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plSpit");
    }

	public static void PlayNoSaliva(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plNoSaliva");
    }
	
	public static void PlayJump(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plJump");
    }
	
	public static void PlayHurt(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plHurt");
    }
	
	public static void PlayDie(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plDie");
    }
	
	public static void PlayPush(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plPush");
    }
	
	public static void PlayFall(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plFall");
    }

	public static void PlayLevelWon(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plWon");
    }

	public static void PlayMock(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plMock");
    }

	public static void PlayQuestion(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plQuestion");
    }

	public static void PlayStretch(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plStretch");
    }

	public static void PlayImpatient(Gender gender = Gender.Boy)
	{
        GameManager.PlaySound("plImpatient");
    }
}
