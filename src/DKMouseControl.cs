/*
 * Component whose Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class DKMouseControl : MonoBehaviour
{

    void Start ()
    {

    }

    void Update ()
    {

    }
}
