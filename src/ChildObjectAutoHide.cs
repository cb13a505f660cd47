/*
 * Every 0.1 s, shows or hides each direct child by its position against the object named
 * Camera_Scene. A child is hidden when the camera's z is greater than the child's z, or when its
 * distance to the camera exceeds that camera's far clip plane. Children are gathered once in
 * Start, so children added later are never checked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 根据摄像机距离，开关子对象显示
/// </summary>
public class ChildObjectAutoHide : MonoBehaviour
{
    float hideDistance;
    Transform sceneCamera;
    List<Transform> list_item = new List<Transform>();

    void Start()
    {
        sceneCamera = GameObject.Find("Camera_Scene").transform;
        // 视野距离
        hideDistance = sceneCamera.GetComponent<Camera>().farClipPlane;

        // 遍历所有child
        foreach (Transform tran in this.transform)
        {
            list_item.Add(tran);
        }

        InvokeRepeating("checkHide", 0.1f, 0.1f);
    }

    void checkHide()
    {
        // 当前相机位置
        Vector3 currentCameraPos = sceneCamera.position;
        // 遍历所有
        for (int i = 0; i < list_item.Count; i++)
        {
            Transform tran = list_item[i];
            // 距离超过视野 或 在平面之后
            bool isHide = false;
            if (currentCameraPos.z > tran.position.z)
                isHide = true;

            if (!isHide)
            {
                float dist = Vector3.Distance(tran.position, currentCameraPos);
                if (dist > hideDistance)
                    isHide = true;
            }

            tran.gameObject.SetActive(!isHide);
        }
    }
}
