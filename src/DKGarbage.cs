using UnityEngine;

public class DKGarbage : MonoBehaviour
{
    public static DKGarbage current;

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// The last instance to awake becomes current.
    /// </summary>
    void Awake() {
        current = this;   
    }


    // Update is called once per frame
    void Update() {
    }

    public void ClearAll() {
    }
}
