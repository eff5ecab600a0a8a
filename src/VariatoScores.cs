/*
 * Subclass of Variator that adds no members, so it behaves as Variator.
 */
using Alg;
using UnityEngine;

public class VariatoScores : Variator
{
}
