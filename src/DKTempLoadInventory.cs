using UnityEngine;

public class DKTempLoadInventory : MonoBehaviour
{

    public DKTempLoadInventory()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Called by name, so renaming WaitTimeToLoad breaks this without a compile error.
        Invoke("WaitTimeToLoad", 5f);
    }

    void WaitTimeToLoad()
    {
        DKInventory.LoadInventory(gameObject, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
