/*
 * Lobby spawn state for a beast spirit: entering places it on the lobby grid with an over-bright
 * sprite, each update fades it toward gray in unscaled time, and exit forces plain gray.
 */
using UnityEngine;

public class BeastStateLobby_Spawn : FSMState
{
	 BeastSpirit spirit;

	 Color spawnColor;

	 float fadeSpeed = 3.33f;


	public BeastStateLobby_Spawn(Pawn _owner)
	{

		owner = _owner;
		spirit = (BeastSpirit)_owner;

	}


	public override void Enter()
	{
		spirit.SetLobbyGrid();
		

		fadeSpeed = 0.5f;
		spawnColor = new Color(3, 3, 3, 1);
		spirit.SetSpriteColor(spawnColor);

		spirit.Animator.speed = 1 / Time.timeScale;


	}


	public override void Doing()
	{
		// Lerp only approaches gray's 0.5 channels, so this threshold is what ends the fade.
		if (spawnColor.r <= 0.5f)
		{
			return;
		}

		fadeSpeed += Time.unscaledDeltaTime * 5f;
		spawnColor = Color.Lerp(spawnColor, Color.gray, Time.unscaledDeltaTime * fadeSpeed);
		spirit.SetSpriteColor(spawnColor);

	}

	public override void Exit()
	{

		spirit.SetSpriteColor(Color.gray);
	}

}
