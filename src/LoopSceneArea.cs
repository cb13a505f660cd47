/*
 * Scrolls every object named loopArea1, loopArea2 and so on toward negative z at speed units per
 * second, stopping the search at the first missing number. Any area that passes behind
 * Camera_Scene is pushed forward by moveZ, which gives an endless scrolling scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LoopSceneArea : MonoBehaviour {
    List<AreaInfo> list_area = new List<AreaInfo>();

    public float speed = 1f;

    Transform loopJoint;
    Transform Camera_Scene;
    float moveZ;

    class AreaInfo
    {
        public Transform transform;
        public float startZ;
        public void moveZ(float distance)
        {
            var pos = transform.position;
            pos.z += distance;
            transform.position = pos;
        }
    }

    void Start()
    {
        var i = 1;
        while (true)
        {
            var go = GameObject.Find("loopArea" + i);
            if (go == null)
            {
                break;
            }
            list_area.Add(new AreaInfo() { transform = go.transform, startZ = go.transform.position.z });
            i++;
        }

        Logger.Log("find loopArea", list_area.Count);
        if (list_area.Count == 0)
        {
            // Without any loop areas, the component removes itself before it looks up loopJoint or
            // the camera.
            Destroy(this);
            return;
        }

        loopJoint = GameObject.Find("loopJoint").transform;
        // The jump distance is the gap from loopJoint to the last area's start; for example, a
        // last start z of 300 and a loopJoint z of 100 give a jump of 200.
        moveZ = list_area.Last(aa => true).startZ - loopJoint.position.z;

        Camera_Scene = GameObject.Find("Camera_Scene").transform;
    }

    void Update()
    {
        var dis = -speed * Time.deltaTime;
        foreach (var item in list_area)
        {
            item.moveZ(dis);
        }

        // Areas are pushed forward repeatedly while every area is still behind the camera; the
        // loop stops as soon as one area is in front.
        while (true)
        {
            var allOver = true;
            for (int i = 0; i < list_area.Count; i++)
            {
                var area = list_area[i];
                if (area.transform.position.z < Camera_Scene.position.z)
                {
                    area.moveZ(moveZ);
                }
                else
                {
                    allOver = false;
                }
            }
            if (!allOver)
            {
                break;
            }
        }
    }
}
