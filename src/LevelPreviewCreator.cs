/*
 * Builds a level preview in the scene by driving the level generator chunk by chunk from a
 * coroutine, with every chunk parented under one "Simulated Level" object. CreateLevel resets
 * state and seeds the generator state from the first chunk config. SpawnChunk then spawns patterns
 * repeatedly; when a chunk is complete, it initializes that chunk's ChunkPreview and moves to the
 * next config if one exists. Each ChunkPreview draws a wire cube spanning its chunk. The creator
 * also flies a preview camera from input and copies the gizmo toggle to the chunks every frame.
 */
using Level.Generator;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChunkPreview : MonoBehaviour
{
	public bool showGizmos;
	Color color;
	Vector3 chunkPos;
	float chunkSize;
	bool isInit;

	public void Init()
	{
		color = GetRandomColor();
		// Needs at least one child carrying a Pattern, and the first child must have an entry
		// while the last child has an exit.
		Mechanic.Geometry.Pattern spawnPat = transform.GetChild(0).GetComponent<Mechanic.Geometry.Pattern>();
		Mechanic.Geometry.Pattern endPat = transform.GetChild(transform.childCount - 1).GetComponent<Mechanic.Geometry.Pattern>();

		Vector3 start = spawnPat.Entries[0].position;
		Vector3 end = endPat.Exits[0].position;
		Vector3 diff = end - start;

		// The box centre is the midpoint and its size is the distance; for example, entry (0,0,0)
		// and exit (0,0,40) give centre (0,0,20) and size 40.
		chunkPos = start + diff / 2.0f;
		chunkSize = diff.magnitude;
		isInit = true;
	}

	void OnDrawGizmos()
	{
		// Until Init has run, chunkPos and chunkSize are unset, so nothing is drawn.
		if (!showGizmos || !isInit)
			return;

		Gizmos.color = color;
		// The cube is world-aligned, square in X and Z, and always 15 units tall, whatever the
		// chunk's direction.
		Gizmos.DrawWireCube(chunkPos, new Vector3(chunkSize,15, chunkSize));
	}

	Color GetRandomColor()
	{
		return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
	}
}

public class LevelPreviewCreator : MonoBehaviour
{
	public LevelConfiguration levelConfig;
	public GameObject PreviewCamera;
	public float cameraSpeed = 5.0f;
	public bool showChunkGizmos = true;

	GameObject simulatedLevel;
	List<ChunkPreview> chunkPreviews = new List<ChunkPreview>();
	int chunkNum;
	bool isGenerating;

	void Start()
	{
		if (levelConfig != null)
		{
			CreateLevel();
		}
	}

	void Update()
	{
		if (PreviewCamera != null)
		{
			// Multiplying by Time.deltaTime makes the speed cameraSpeed units per second at any
			// frame rate.
			PreviewCamera.transform.position += PreviewCamera.transform.up * Input.GetAxis("Vertical") * cameraSpeed * Time.deltaTime;
			PreviewCamera.transform.position += PreviewCamera.transform.right * Input.GetAxis("Horizontal") * cameraSpeed * Time.deltaTime;

			if(Input.GetMouseButton(0))
			{
				PreviewCamera.transform.position += PreviewCamera.transform.forward * cameraSpeed * Time.deltaTime;
			}

			if (Input.GetMouseButton(1))
			{
				PreviewCamera.transform.position += PreviewCamera.transform.forward * -cameraSpeed * Time.deltaTime;
			}

			// The gizmo toggle is copied only while PreviewCamera is assigned.
			foreach (ChunkPreview chunk in chunkPreviews)
			{
				chunk.showGizmos = showChunkGizmos;
			}
		}
	}

	void OnGUI()
	{
		if (isGenerating)
		{
			GUI.Label(new Rect(0, 0, 500, 25), "Generating Level...");
			return;
		}

		GUI.Label(new Rect(0, 0, 500, 25), "Use WASD or Arrow keys to navigate the camera on the X and Y axis");
		GUI.Label(new Rect(0, 30, 500, 25), "Use Mouse Right and Left Button to navigate the camera on the Z axis");
	}

	public void CreateLevel()
	{
		// isGenerating is cleared only at the end of SpawnChunk, so calls made during generation
		// are ignored.
		if (isGenerating)
			return;

		isGenerating = true;

		if (simulatedLevel != null)
		{
			// DestroyImmediate removes the old level in this same call, before the new root is
			// created.
			DestroyImmediate(simulatedLevel);
		}

		chunkNum = 0;
		simulatedLevel = new GameObject("Simulated Level");
		chunkPreviews.Clear();

		LevGeneratorState levelState = new LevGeneratorState();
		// Requires ChunkConfigs to contain at least one entry.
		LevelGeneratorStateData.CreateData(levelConfig.Data.ChunkConfigs[0], out levelState.Data, LevelGenerator.RndIndependent);
		StartCoroutine(SpawnChunk(levelState));
	}

	IEnumerator SpawnChunk(LevGeneratorState levelState)
	{
		Transform currentChunk = CreateChunk();
		var appearingGeometry = new List<Mechanic.Geometry.Geometry>();
		do
		{
			yield return StartCoroutine(levelState.SpawnPattern(currentChunk, appearingGeometry));
			if (levelState.IsChunkFullyGenerated())
			{
				// CreateChunk increments chunkNum after adding the preview, so chunkNum - 1
				// indexes the latest chunk; after the first chunk, chunkNum is 1 and the preview
				// is at index 0.
				chunkPreviews[chunkNum - 1].Init();
				LevelConfigurationData.ChunkConfig nextChunkConfig = LevelConfigurationHelper.GetNextChunkConfig(levelConfig, levelState.Data.CurrentChunkConfig);
				if (nextChunkConfig != null)
				{
					currentChunk = CreateChunk();
					LevelGeneratorStateData.UpdateData(nextChunkConfig, ref levelState.Data, LevelGenerator.RndIndependent);
				}
				
			}

			//Show geometry whether it appears at the start or not
			foreach (Mechanic.Geometry.Geometry geometry in appearingGeometry)
			{
				Mechanic.Geometry.Block block = geometry.transform.parent.GetComponent<Mechanic.Geometry.Block>();
				// Blocks that would not appear at start are tinted magenta, then every block is
				// activated so all of them are visible.
				if (!block.AppearAtStart && block.TileModel != null)
				{
					block.TileModel.GetComponentInChildren<Renderer>().material.color = Color.magenta;
				}
				block.gameObject.SetActive(true);
			}
			// Waits one frame between spawn passes.
			yield return null;
		} while (!levelState.IsChunkFullyGenerated());

		isGenerating = false;
	}

	Transform CreateChunk()
	{
		// The name uses chunkNum before it is incremented, giving Chunk0, Chunk1 and so on.
		GameObject chunk = new GameObject("Chunk" + chunkNum);
		chunk.transform.parent = simulatedLevel.transform;
		ChunkPreview chunkPreview = chunk.AddComponent<ChunkPreview>();
		chunkPreviews.Add(chunkPreview);
		chunkNum++;

		return chunk.transform;
	}
}
