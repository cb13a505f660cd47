/*
 * Asset that holds two lists of points and two float arrays as plain data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKMoveLine : ScriptableObject
{
    public List<Vector3> vLines;
    public List<Vector3> sLines;

    public float[] f1;
    public float[] f2;
}
