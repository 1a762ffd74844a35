/*
 * Builds the level as columns along x, one column per blockSize step, spawning blocks, obstacles
 * and ball pick-ups from SmartPool. Start reads the Firebase difficulty, loads the hue table and
 * takes an optional A/B-tested period. It then walks up to 5000 columns, waiting
 * blockGenerationPeriod after each scattered column. blockSetOrder counts the full waves and
 * drives the growth of block values, pick-up values and obstacle chances. BlockController calls
 * GetHueInfo back when it resets.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BlockGenerator : MonoBehaviour
{
	[SerializeField]
	private Dictionary<int, HueInfo> hueDict = new Dictionary<int, HueInfo> ();
	public float blockSize;
	[SerializeField]
	private BallGenerator ballGenerator;
	private int maxDifficulty = 5;
	private int blockSetOrder;
	private float blockGenerationPeriod = 0.4f;
	private Difficulty difficulty;

	public HueInfo GetHueInfo (int value)
	{
		// Values with no table entry fall back to Brick1 with a random hue between 0 and 1.
		if (!hueDict.ContainsKey (value))
			return new HueInfo ("Brick1", UnityEngine.Random.Range (0f, 1f));

		return hueDict [value];
	}

	IEnumerator Start ()
	{
		difficulty = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings> ().GameDifficulty;

		var json = Resources.Load<TextAsset> ("Json/HueDict").text;
		hueDict = JsonConvert.DeserializeObject<Dictionary<int, HueInfo>> (json);

		// If the BlockGenerationPeriod parameter is missing, the default of 0.4 seconds stays in
		// place.
		var blockABTest = SingletonComponent<FirebaseManager>.Instance.GetFirebaseSettings<FirebaseSettings>().GetABTestParameter("BlockGenerationPeriod");
		if (blockABTest != null) 
			blockGenerationPeriod = blockABTest.GetValueFloat();

		// The block height, taken from the prefab's sprite bounds, is the grid step for both x and
		// y.
		blockSize = Resources.Load<GameObject> ("Prefabs/Block").GetComponent<SpriteRenderer> ().bounds.size.y;

		var posX = 0f;
		var defaultPosY = 0.5f;
		var generatedPosY = 0f;

		for (int totalblockSetCount = 2; totalblockSetCount < 5000; totalblockSetCount++) {
			posX = totalblockSetCount * blockSize;

			// With a BlockWaveDistance of 5, column 4 gets a chance of obstacles just before the
			// wave, column 5 gets a full block wave, and other columns are scattered. Columns 0
			// and 1 are never built.
			if (totalblockSetCount % difficulty.BlockWaveDistance == difficulty.BlockWaveDistance - 1) {
				for (int j = 1; j < 5; j++) {
					generatedPosY = defaultPosY + j * blockSize;
					CreateObstacleWithPossibility (new Vector3 (posX, generatedPosY, 0), difficulty.PossibilityBlockBeforeWave);
				}
			} else if (totalblockSetCount % difficulty.BlockWaveDistance == 0) {

				CreateBlockSet (new Vector3 (posX, defaultPosY, 0));
				blockSetOrder++;
				// Skips ahead so that the next GapAfterBlockWave columns stay empty. With a gap of
				// 2 and a wave at column 10, the loop's increment makes 13 the next column built.
				totalblockSetCount = totalblockSetCount + difficulty.GapAfterBlockWave;

			} else {
				for (int j = 1; j < 5; j++) {
					generatedPosY = defaultPosY + j * blockSize;
					// Each of the four cells gets a block, or failing that a chance of an obstacle
					// and a pick-up. Blocks and pick-ups sit half a cell below the obstacle
					// position.
					if (!CreateBlockWithPossibility (new Vector3 (posX, generatedPosY - blockSize * 0.5f, 0), difficulty.PossibilityBlock)) {
						CreateObstacleWithPossibility (new Vector3 (posX, generatedPosY, 0), difficulty.PossibilityObstacle, false);
						CreateBallPickUpWithPossibility (new Vector3 (posX, generatedPosY - blockSize * 0.5f, 0), difficulty.PossibilityBallPickUp);
					}
				}
				yield return new WaitForSeconds (blockGenerationPeriod);
			}
		}
	}

	private bool CreateBlockWithPossibility (Vector3 pos, int possibility)
	{
		var res = false;

		// Random.Range with int bounds excludes its upper bound, so a possibility of 4 gives a 1
		// in 4 chance.
		if (Random.Range (0, possibility) == 0) {
			CreateBlock (pos, Random.Range (0, maxDifficulty));
			res = true;
		}

		return res;
	}

	private void CreateObstacleWithPossibility (Vector3 pos, int possibility, bool useDefaultSize = true)
	{
		// Obstacles get more likely as waves pass. A possibility of 20 after 9 waves becomes 17,
		// and it never drops below 7, so the chance is at most 1 in 7.
		possibility = possibility - blockSetOrder / 3;
		if (possibility < 7)
			possibility = 7;

		if (UnityEngine.Random.Range (0, possibility) == 0) {
			CreateObstacle (pos, useDefaultSize);
		}
	}

	private void CreateBallPickUpWithPossibility (Vector3 pos, int possibility)
	{
		if (Random.Range (0, possibility) == 0) {
			CreateBallPickUp (pos);
		}
	}

	[ContextMenu ("PrepareColors")]
	private void PrepareColors()
	{
		// Editor helper that gives values 1 to 149 one of three brick sprites in turn, and values
		// 150 to 299 Brick3 with any hue. It saves the result as the JSON that Start loads.
		for (int i = 1; i < 150; i = i + 3)
		{
			hueDict.Add(i, new HueInfo ("Brick3", Random.Range(-90f, 90f) / 180f));
		}

		for (int i = 2; i < 150; i = i + 3)
		{
			hueDict.Add(i, new HueInfo ("Brick5", Random.Range(-45f, 135f) / 180f));
		}

		for (int i = 3; i < 150; i = i + 3)
		{
			hueDict.Add(i, new HueInfo ("Brick6", Random.Range (-45f, 135f) / 180f));
		}

		for (int i = 150; i < 300; i = i + 1)
		{
			hueDict.Add(i, new HueInfo ("Brick3", Random.Range(0f, 1f)));
		}

		var json = JsonConvert.SerializeObject(hueDict, Formatting.None);

		File.WriteAllText("Assets/Resources/Json/HueDict.json", json);
	}

	private void CreateBlockSet (Vector3 pos)
	{
		for (int i = 0; i < 5; i++) {
			// Fills the wave column with five stacked blocks, each at a random difficulty level
			// from 0 to 4.
			CreateBlock (new Vector3 (pos.x, pos.y + blockSize * 0.5f + i * blockSize), Random.Range (0, maxDifficulty));
		}
	}

	private void CreateBlock (Vector3 pos, int difficultyLevel)
	{
		GameObject block = SmartPool.Spawn ("BlockPool");
		block.transform.SetParent (transform);
		block.transform.localPosition = pos;
		BlockController blockController = block.GetComponent<BlockController> ();

		// Sets each block's value range by wave count. With blockSetOrder 10 and a factor of 3,
		// level 2 spans 12 to 17. Early on, the floors give values of 1 or 2.
		int factor = (int)(blockSetOrder * difficulty.BlockValueFactor);
		int minValue = factor / maxDifficulty * difficultyLevel;
		int maxValue = factor / maxDifficulty * (difficultyLevel + 1);

		if (minValue <= 0)
			minValue = 1;

		if (maxValue <= 2)
			maxValue = 3;

		blockController.value = Random.Range (minValue, maxValue);
		blockController.ballGenerator = ballGenerator;
		blockController.blockGenerator = this;

		blockController.ResetInformation ();
	}

	private void CreateBallPickUp (Vector3 pos)
	{
		GameObject ballPickUp = SmartPool.Spawn ("BallPickUpPool");
		ballPickUp.transform.SetParent (transform);
		ballPickUp.transform.localPosition = pos;
		BallPickUpController ballPickUpController = ballPickUp.GetComponent<BallPickUpController> ();
		ballPickUpController.ballGenerator = ballGenerator;
		// The lower and upper bounds both grow with blockSetOrder; the upper bound is exclusive,
		// so at wave 0 values run from 1 to 4.
		ballPickUpController.value = Random.Range (1 + (int)(blockSetOrder * difficulty.BallPickUpMinFactor), 5 + (int)(blockSetOrder * difficulty.BallPickUpMaxFactor));

		ballPickUpController.ResetInformation ();
	}

	private void CreateObstacle (Vector3 pos, bool useDefaultSize = true)
	{
		GameObject obstacle = SmartPool.Spawn ("ObstaclePool");
		obstacle.transform.SetParent (transform);
		obstacle.transform.localPosition = pos;

		ObstacleController obstacleController = obstacle.GetComponent<ObstacleController> ();

		if (!useDefaultSize) {
			// Obstacles in scattered columns get a random length within the difficulty's scale
			// range; wave obstacles keep the default.
			obstacleController.length = obstacleController.defaultLength * Random.Range (difficulty.ObstacleMinScale, difficulty.ObstacleMaxScale);
		}

		obstacleController.ResetInformation ();
	}
}
