/*
 * Singleton component that exposes two resource group holders, affect icons and block decoration
 * icons, and initializes both in Awake after the base singleton setup.
 */
using UnityEngine;

public class HolderIcon : Alg.Singleton<HolderIcon>
{
    [Tooltip("Icons of all affects")]
    public ResourcesHelper.GroupHolder AffectIcon;
    [Tooltip("Decoration icons of a blocks")]
    public ResourcesHelper.GroupHolder DecorationIcons;

    protected override void Awake()
    {
        base.Awake();
        AffectIcon.Init();
        DecorationIcons.Init();
    }
}
