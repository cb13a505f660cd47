/*
 * Fades every SetMaterialAlpha child by distance from Camera_Scene: fully opaque up to
 * startDistance, fully transparent from endDistance, and linear in between.
 */
using UnityEngine;

public class SceneObjectAutoAlpha : MonoBehaviour {

    public float startDistance = 50f;
    public float endDistance = 250f;

    Transform sceneCamera;
    SetMaterialAlpha[] list_item;

    void Start()
    {
        sceneCamera = GameObject.Find("Camera_Scene").transform;
        list_item = GetComponentsInChildren<SetMaterialAlpha>();
    }

	void Update () 
    {
        var distance = Vector3.Distance(transform.position, sceneCamera.position);
        var all = endDistance - startDistance;
        distance -= startDistance;
        // With the defaults, a distance of 150 gives 1 - (150 - 50) / 200 = 0.5.
        var alpha = 1f - distance / all;
        if (alpha < 0)
        {
            alpha = 0;
        }
        else if (alpha > 1)
        {
            alpha = 1;
        }
        for (int i = 0; i < list_item.Length; i++)
        {
            list_item[i].SetAlpha(alpha);
        }
	}
}
