/*
 * Fills the txt_index label in the editor with the number after the underscore in the object's
 * name, every editor frame, and removes itself once play starts.
 */
using System;
using UnityEngine;
using KLib; 

[ExecuteInEditMode]
public class GateButtonIndex : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            Destroy(this);
        }
        else
        { 
            int gateIndex = int.Parse(name.Substring(name.IndexOf("_") + 1));
            UILabel txt_index = gameObject.SearchChild("txt_index").GetComponent<UILabel>();
            txt_index.SafeSetText(gateIndex);
        }
    }
}
