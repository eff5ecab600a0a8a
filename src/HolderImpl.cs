/*
 * Singleton component holding Prefabs and Pfx resource groups; Awake runs the base singleton
 * setup, then initializes Prefabs.
 */
using UnityEngine;

public class HolderImpl : Alg.Singleton<HolderImpl> {
    [Tooltip("Prefabs for internal use of a game. For mechanic implementation")]
    public ResourcesHelper.GroupHolder Prefabs;
    
    public ResourcesHelper.GroupHolder Pfx;


    protected override void Awake() {
        base.Awake();
        Prefabs.Init();
    }
}
