/*
 * Attaches to a GameObject but runs no code in Start or Update.
 */
using UnityEngine;

public class HolderDecorations : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
