using UnityEngine;

public class DPersistentData : MonoBehaviour
{
    void Awake()
    {
        // Keeps this object across scene loads; a scene that creates it again adds another copy
        // each time.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
