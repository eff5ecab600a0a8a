/*
 * Supplies pattern metadata per directory and filters it by boolean tag expressions. Each
 * directory's list is built once, either from a baked JSON TextAsset or by loading every prefab
 * under the Resources patterns directory and reading its Tags and coin count, and is then cached.
 * GetFiltered tokenizes a tag expression and yields the metas whose tags satisfy it. PreloadLevel
 * fills the cache ahead of time for a level's chunk directories, and the context-menu bake
 * rebuilds a fixed directory set and writes each cached list out as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

using Alg;
using BooleanLogicParser;
using Level.Generator;
using Object = UnityEngine.Object;

public class PatternProvider : Singleton<PatternProvider>
{
	#region Serializable subclasses

	/// <summary>
	/// Serialized with JsonUtility both when baking and when loading, so field names tie the baked
	/// files to this class.
	/// </summary>
	[Serializable]
	public class PatternMetaData
	{
		public string Name;
		public string Dir;
		public List<Tag> Tags;
		public uint Generation;
		/// <summary>
		/// Number of GeneratePickableCoin components in the prefab, inactive ones included.
		/// </summary>
		public int SumScoresSlotCount;
	}

	[Serializable]
	public class PatternMetaDataList
	{
		public List<PatternMetaData> Metas;
	}

	#endregion

	public bool LoadPatternsMetaDataFromJson;

	#region debug features

	private const string PatternFilename = "Patterns\\{0}\\{1}";
	private const string PatternsDirectory = "Patterns/{0}";

	[Header("Debug section")] public GameObject[] TestPatternList;

	#endregion

	private int _curTestPatternIndex;

	/// <summary>
	/// Cache keyed by directory name; a failed JSON load stores an empty list here, so later lookups
	/// in that directory find no patterns.
	/// </summary>
	Dictionary<string, PatternMetaDataList> _dirToMetas = new Dictionary<string, PatternMetaDataList>();

	#region public functions

	/// <summary>
	/// Test mode is on whenever at least one test pattern is assigned in the inspector.
	/// </summary>
	public bool IsInTestMode()
	{
		return TestPatternList.Length > 0;
	}

	////////////////////////////////////
	public IEnumerable<PatternMetaData> GetFiltered(string directory, string tagExpression, int maxGeneration = -1)
	{
		// Because this method is an iterator, nothing here runs, including the directory load,
		// until the result is enumerated.
		if (!_dirToMetas.ContainsKey(directory))
			_dirToMetas[directory] = LoadDirectory(directory);

		var metas = _dirToMetas[directory].Metas;

		if (string.IsNullOrEmpty(tagExpression))
			tagExpression = string.Empty;

		// A null or empty expression gives no tokens, and then every meta passes.
		var tokens = new Tokenizer(tagExpression).Tokenize().ToList();

		foreach (var meta in metas)
		{
			var tags = meta.Tags;

			// Patterns without tags pass any expression.
			if (tags == null || tokens.Count == 0)
			{
				yield return meta;
				continue;
			}

			if (_evaluateBooleanExpression(tokens, tags))
			{
				yield return meta;
			}
		}
	}

	private bool _evaluateBooleanExpression(List<Token> expression, List<Tag> tags)
	{
		// The same token list is reused for every meta, so every variable is first reset to false
		// and then set true only where its name equals a lowercased tag name; tags Red and Big set
		// variables red and big to true before parsing.
		foreach (var token in expression)
		{
			if (token is VariableToken)
			{
				((VariableToken) token).Value = new FalseToken();
			}
		}

		foreach (var tag in tags)
		{
			foreach (var token in expression)
			{
				if (token is VariableToken)
				{
					var vt = (VariableToken) token;

					if (vt.Name == tag.Name.ToLower())
						vt.Value = new TrueToken();
				}
			}
		}

		return new Parser(expression).Parse();
	}

	public void PreloadLevel(LevelConfiguration levelConfig)
	{
		if (LogChecker.Normal())
		    Debug.Log($">>>>> PatternProvider.PreloadLevel: {levelConfig}, remarks: {levelConfig.Data.Remarks}, chunk count: {levelConfig.Data.ChunkConfigs.Count}");

		// Only directories not yet cached are loaded, so repeated preloads do no extra work.
		foreach (var chunkConf in levelConfig.Data.ChunkConfigs)
		{
			if (!_dirToMetas.ContainsKey(chunkConf.Directory))
				_dirToMetas[chunkConf.Directory] = LoadDirectory(chunkConf.Directory);
		}
	}

	#endregion

	////////////////////////////////////

	static string[] preprocessedDirectories = new string[]
	{
		"Checkpoint",
		"Decor",
		"End",
		"Examples",
		"Experiments",
		"Hotspots",
		"MarkTestFolder",
		"Patterns01",
		"Patterns01_star",
		"Patterns_tutorial",
		"Start",
		"Test",
		"TestOnePattern",
		"Tolle",
		"_exclude",
	};

	////////////////////////////////////
	private PatternMetaDataList LoadDirectory(string dirName)
	{
		// A missing JSON file is logged and replaced with an empty list, which the callers cache
		// like any other result.
		if (LoadPatternsMetaDataFromJson)
		{
			var list = LoadJson(dirName);
			if (list == null)
			{
				Debug.LogError("Trying to load pattern meta data from json. There is no json file for:" + dirName);
				return new PatternMetaDataList {Metas = new List<PatternMetaData>()};
			}

			if (LogChecker.Normal())
				Debug.Log("Patterns count: " + list.Metas.Count);

			return list;
		}

		var directory = string.Format(PatternsDirectory, dirName);

		if (LogChecker.Normal())
			Debug.Log("Retrieving metadata of patterns from directory:" + directory);

		// Loads every asset under Resources/Patterns/<dir>, and each one is treated as a
		// GameObject.
		var patternsObjectsInDirectory = Resources.LoadAll(directory);

		var metasList = new List<PatternMetaData>();

		foreach (var patternObject in patternsObjectsInDirectory)
		{
			var patternGameObject = patternObject as GameObject;

			var tagsComponent = patternGameObject.GetComponent<Tags>();

			// Dir stores the full Resources path, not the bare directory name.
			var metaDataContainer = new PatternMetaData
			{
				Name = patternObject.name,
				Dir = directory,
				Tags = null,
			};

			if (null != tagsComponent)
			{
				metaDataContainer.Tags = tagsComponent.TagSet;
			}

			AnalyzeScoreSlots(patternGameObject, metaDataContainer);

			metasList.Add(metaDataContainer);
		}

		// Releases the prefabs loaded above, since only their metadata is kept.
		Resources.UnloadUnusedAssets();

		if (LogChecker.Normal())
			Debug.Log("Pattern count: " + metasList.Count);

		return new PatternMetaDataList {Metas = metasList};
	}

	private void AnalyzeScoreSlots(GameObject pattern, PatternMetaData meta)
	{
		var coins = pattern.GetComponentsInChildren<GeneratePickableCoin>(true);
		meta.SumScoresSlotCount = coins.Length;

		if (meta.SumScoresSlotCount == 0)
		{
			return;
		}
	}


	[ContextMenu("Bake pattern meta data (save to json)")]
	public void BakeAllPatternData()
	{
		Debug.Log("Baking all pattern data");

		// Reloads each listed directory from whichever source LoadPatternsMetaDataFromJson
		// selects, overwriting any cached entry.
		foreach (var dir in preprocessedDirectories)
		{
			_dirToMetas[dir] = LoadDirectory(dir);
		}

		// Writes every cached directory, including any loaded earlier by GetFiltered or
		// PreloadLevel, to <dataPath>/<key>.json.
		foreach (var meta in _dirToMetas)
		{
			Debug.Log("baking dir: " + meta.Key);
			var metaList = meta.Value;
			var metaListJson = JsonUtility.ToJson(metaList);
			File.WriteAllText(Application.dataPath + "/" + meta.Key + ".json", metaListJson);
		}
	}

	///////////////////////////////////
	private PatternMetaDataList LoadJson(string dirKey)
	{
		Debug.Log("loading patterns from json: " + dirKey);
		// Reads a Resources TextAsset at PatJson/<dir>; null comes back when no such asset exists.
		var jsonFilePath = string.Format("PatJson/{0}", dirKey);
		var textAsset = Resources.Load(jsonFilePath) as TextAsset;

		if (textAsset == null)
			return null;

		return JsonUtility.FromJson<PatternMetaDataList>(textAsset.text);
	}
}
