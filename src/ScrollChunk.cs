/*
 * Holds the entry and exit anchors that ScrollLayer uses to join chunks end to end.
 */
using UnityEngine;

public class ScrollChunk : MonoBehaviour
{
	public Transform EnterAnchor;
	public Transform ExitAnchor;
}
