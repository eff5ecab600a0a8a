/*
 * Its presence makes Block.StartFall skip the block; it also holds a kind.
 */
using UnityEngine;

public class BlockStatic : MonoBehaviour
{
    public enum StaticBlock
    {
        NeverFall, FallOnHeroDetach
    }
    public StaticBlock StaticBlockType;

}
