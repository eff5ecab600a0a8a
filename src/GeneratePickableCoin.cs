/*
 * Pickable generator that adds only an integer Nucleator field to the base generation.
 */
using Mechanic.Geometry;
using UnityEngine;

public class GeneratePickableCoin : Level.Generator.GeneratePickableBase
{
    public int Nucleator;
}
