/*
 * A pooled block that counts down as balls touch it. Each hit lowers its value, refreshes the
 * label, replays a punch-scale tween and reports to the active ball. At zero it logs its starting
 * value and despawns itself. ResetInformation must run after value is set so that initialValue and
 * the tinted sprite match that value.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BlockController : MonoBehaviour, IPoolable
{
	public int value = 1;
	public BallGenerator ballGenerator;
	public BlockGenerator blockGenerator;
	private int initialValue;
	[SerializeField]
	private TextMesh textMesh;
	private Vector3 initialScale;

	void Start () 
	{
		initialScale = transform.localScale;
	}

	void RefreshText ()
	{
		textMesh.text = value.ToString ();
	}

	[ContextMenu ("RefreshRendererOrder")]
	private void RefreshRendererOrder ()
	{
		textMesh.gameObject.GetComponent<Renderer> ().sortingOrder = 10;
	}

	private void OnTriggerEnter2D (Collider2D collision)
	{
		HitBall(collision);
	}

	private void OnTriggerStay2D (Collider2D collision)
	{
		// Stay also counts as a hit, so a ball resting inside the trigger lowers the value once
		// per physics step.
		HitBall (collision);
	}

	private void HitBall (Collider2D collision)
	{
		if (collision.CompareTag ("Ball")) {

			// Speeds up play for large blocks: a value of 25 gives a timeScale of 2.5, clamped to
			// the range 1 to 10.
			if (value > 10)
				Time.timeScale = Mathf.Clamp (value / 10f, 1, 10);

			value--;

			RefreshText ();

			// Kills any running tween and restores the scale so that rapid repeated hits don't
			// stack punch offsets.
			transform.DOKill ();
			transform.localScale = initialScale;
			transform.DOPunchScale (Vector3.one * 0.05f, 0.2f, 0, 1);
			ballGenerator.GetActiveBallController ().BallHit (initialValue, value);
		}

		if (value == 0) {

			var parameters = new Dictionary<string, object>();
			parameters.Add("BrickValue", initialValue.ToString());
			LogManager.LogCustom("BrickDestroyed", parameters);
			SmartPool.Despawn(gameObject);
		}
	}

	public void ResetInformation ()
	{
		initialValue = value;
		HueInfo newInfo = blockGenerator.GetHueInfo (value);

		SpriteRenderer myRenderer = gameObject.GetComponent<SpriteRenderer> ();
		myRenderer.material.SetFloat ("_Shift", newInfo.Hue);
		myRenderer.sprite = Resources.Load<Sprite> ("Sprites/Balls/" + newInfo.SpriteName);

		RefreshText ();
	}

	public void PrepareForPool ()
	{
		value = 1;
	}
}
