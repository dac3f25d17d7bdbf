/*
 * Maps a beast ID to a uniform model scale through a fixed lookup chain, then derives a gauge
 * scale inverse to it. FindBeastGaugeScale calls FindBeastScale and shares only the readonly gauge
 * constant with it.
 */
using UnityEngine;

public class BattleBeastScaler
{
	private const float BEAST_DEFAULT_SCALE = 10f;

	public readonly float GAUGE_DEFAULT_SCALE = 0.15f;

	public BattleBeastScaler()
	{
	}

	public Vector3 FindBeastScale(int beastID, eBeastRole role)
	{
		Vector3 vector = Vector3.one;
		// Each branch matches a pair of IDs; any ID matched by none falls through to 10.
		if (beastID == 1000010 || beastID == 1000011)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000030 || beastID == 1000031)
		{
			vector = Vector3.one * 6f;
		}
		else if (beastID == 1000040 || beastID == 1000041)
		{
			vector = Vector3.one * 8f;
		}
		else if (beastID == 1000060 || beastID == 1000061)
		{
			vector = Vector3.one * 9f;
		}
		else if (beastID == 1000080 || beastID == 1000081)
		{
			vector = Vector3.one * 9.5f;
		}
		else if (beastID == 1000110 || beastID == 1000111)
		{
			vector = Vector3.one * 12.5f;
		}
		else if (beastID == 1000120 || beastID == 1000121)
		{
			vector = Vector3.one * 9f;
		}
		else if (beastID == 1000150 || beastID == 1000151)
		{
			vector = Vector3.one * 7f;
		}
		else if (beastID == 1000180 || beastID == 1000181)
		{
			vector = Vector3.one * 11f;
		}
		else if (beastID == 1000190 || beastID == 1000191)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000200 || beastID == 1000201)
		{
			vector = Vector3.one * 8.5f;
		}
		else if (beastID == 1000260 || beastID == 1000261)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000270 || beastID == 1000271)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000280 || beastID == 1000281)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000290 || beastID == 1000291)
		{
			vector = Vector3.one * 11.5f;
		}
		else if (beastID == 1000300 || beastID == 1000301)
		{
			vector = Vector3.one * 11.5f;
		}
		else
		{
			vector = Vector3.one * 10f;
		}
		// Runs after the chain, so 1000121 ends at 9 × 1.1 = 9.9 and 1000151 at 7 × 1.2 = 8.4.
		switch (beastID)
		{
		case 1000121:
			vector *= 1.1f;
			break;
		case 1000151:
			vector *= 1.2f;
			break;
		}
		return vector;
	}

	public Vector3 FindBeastGaugeScale(int beastID, eBeastRole role)
	{
		Vector3 vector = FindBeastScale(beastID, role);
		// Every scale from FindBeastScale has a positive x, so this ratio is finite: scale 10
		// gives 1, while 11.5 gives about 0.87 and a gauge of about 0.13 instead of 0.15.
		float num = 10f / vector.x;
		float num2 = GAUGE_DEFAULT_SCALE * num;
		return Vector3.one * num2;
	}
}
