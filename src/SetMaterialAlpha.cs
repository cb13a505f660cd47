/*
 * Fades every renderer under this object by scaling the colour property named by colorName. Awake
 * caches each renderer's material together with its starting colour. Because SetAlpha always
 * scales that stored colour, repeated calls do not compound. OnDestroy destroys the cached
 * materials, which Renderer.material hands out as per-renderer instances.
 */
using System.Collections.Generic;
using UnityEngine;
using KLib;

public class SetMaterialAlpha : MonoBehaviour
{

    class MaterialVO
    {
        public string name;
        public Material material;
        public Color color;
    } 

    public string colorName = "_Color";
    List<MaterialVO> list_item = new List<MaterialVO>();  

    public void Awake()
    {
        Renderer[] mrs = GetComponentsInChildren<Renderer>();
        foreach (var m in mrs)
        {
            if (m.material != null)
            {
                list_item.Add(new MaterialVO
                {
                    name = m.gameObject.name,
                    material = m.material,
                    color = m.material.GetColor(colorName)
                });
                var skelAnim = m.gameObject.GetComponent<SkeletonAnimation>();
                if (skelAnim != null)
                {
                    // Gives the same instanced material to the SkeletonAnimation on that object.
                    skelAnim.LockMaterial = m.material; 
                }
            }
        }
    }
    void Start()
    {
    }

    void OnDestroy()
    {
        for (int i = 0; i < list_item.Count; i++)
        {
            Destroy(list_item[i].material);
        }
    }

    public void SetAlpha(float alpha)
    { 
            for (int i = 0; i < list_item.Count; i++)
            {
                Color color = list_item[i].color;
                // All four channels are scaled, not just alpha: (1, 0.5, 0.5, 1) times 0.5 gives
                // (0.5, 0.25, 0.25, 0.5).
                color *= alpha; 
                list_item[i].material.SetColor(colorName, color);
            } 
    }

}
