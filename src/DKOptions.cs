/*
 * Empty asset type with no fields or methods, so it holds no data.
 */
using UnityEngine;

public class DKOptions : ScriptableObject
{
}
