/*
 * Data classes filled from JSON: ColorInfo stores r, g, b, a and a derived Color, HueInfo pairs a
 * sprite name with a hue shift, and Difficulty holds BlockGenerator's tuning.
 */
using Newtonsoft.Json;
using UnityEngine;

public class ColorInfo
{
	public float r;
	public float g;
	public float b;
	public float a;
	[JsonIgnore]
	public Color color;

	public ColorInfo ()
	{
		
	}

	public ColorInfo (float _r, float _g, float _b)
	{
		r = _r;
		g = _g;
		b = _b;
		color = new Color (r, g, b);
	}

	/// <summary>
	/// Needed after deserialization, because JsonIgnore leaves color unset.
	/// </summary>
	public void Refresh ()
	{
		color = new Color (r, g, b);
	}

}

public class HueInfo
{
	public string SpriteName;
	public float Hue;

	public HueInfo ()
	{

	}

	public HueInfo (string _spriteName, float _hue)
	{
		SpriteName = _spriteName;
		Hue = _hue;
	}
}

public class Difficulty {

	public float BallPickUpMaxFactor;
	public float BallPickUpMinFactor;
	public float BlockValueFactor;
	public float ObstacleMinScale;
	public float ObstacleMaxScale;
	public int BlockWaveDistance;
	public int GapAfterBlockWave;
	public int PossibilityBlockBeforeWave;
	public int PossibilityBlock;
	public int PossibilityObstacle;
	public int PossibilityBallPickUp;
}
