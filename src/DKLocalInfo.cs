/*
 * Component that exposes the most recently awakened instance through a static field, so prefabs
 * can read its shared DKGlobal settings.
 */
using UnityEngine;

public class DKLocalInfo : MonoBehaviour // 全局变量设置处
{ //所有Prefabs都可以访问
    public static DKLocalInfo current;
    public DKGlobal info;

    void Start ()
    {
    }

    void Awake ()
    {
        current = this;
    }

    void Update ()
    {

    }
}
