/*
 * Base for components that change a set of objects and behaviours when Apply is called; each
 * subclass decides what Apply does.
 */
using UnityEngine;
using GameLib.Random;

public abstract class OptionVariant : MonoBehaviour
{
	public int VariantIndex;
	[Tooltip("Default object to work with is same gameobject that optionVariant is attached to")]
	public GameObject[] VariantObjects;
	public Behaviour[] VariantComponents;

	public abstract void Apply();
}
