/*
 * Singleton that creates the ambient effects listed in vfxsData. Initialization hands off to
 * VFXInit, which fills vfxsData from XML and calls VFX_Load; VFX_Load passes each entry to
 * VFX_Create, which picks a creator by the entry's Type string. Creators for moving effects spawn
 * objects under the shared effects parent, attach the matching component, assign its data and call
 * GI_Init.
 */
using GameScene.CameraControl;
using System.Collections.Generic;
using UnityEngine;

public class VFXHandler : MonoBehaviour
{
    public VFXInit vfxInit;
    public VFXDataManager vfxDataManager;

    public List<VFXData> vfxsData;

    public static VFXHandler get
    {
        get
        {
            // Resolved through Singleton<VFXHandler>.Instance on every access.
            return Singleton<VFXHandler>.Instance;
        }
    }

    public void Initialization()
    {
        vfxInit.Do_Load();
    }

    public VFXDataManager data
    {
        get { return vfxDataManager; }
    }



    public void VFX_Load()
    {
        for (int i = 0; i < vfxsData.Count; i++)
        {
            VFX_Create(vfxsData[i]);
        }
    }

    public void VFX_Create(VFXData vfxData)
    {
        // A Type matching none of the five constants creates nothing.
        if (vfxData.Type == TypesData.VFX_TYPE_BUTTERFLY)
        {
            CreateButterfly(vfxData);
        }
        else if (vfxData.Type == TypesData.VFX_TYPE_BIRD)
        {
            CreateBird(vfxData);
        }
        else if (vfxData.Type == TypesData.VFX_TYPE_DRAGONFLY)
        {
            CreateDragonfly(vfxData);
        }
        else if (vfxData.Type == TypesData.VFX_TYPE_WATER_SPLASH)
        {
            CreateWaterSplash(vfxData);
        }
        else if (vfxData.Type == TypesData.VFX_TYPE_CLOUD)
        {
            CreateCloud(vfxData);
        }
    }

    public void CreateButterfly(VFXData vfxData)
    {
        // One object per GenerateCount; zero or a negative count creates none.
        for (int i = 0; i < vfxData.GenerateCount; i++)
        {
            var go = GOM.CreateObjectLocal(GameObjectHandler.get.VFXObjectParent, Vector3.zero, Vector3.one, vfxData.Type);
            VFXEffectsButterfly VFXcomponent = go.AddComponent<VFXEffectsButterfly>();
            // data is assigned before GI_Init because GI_Init and the movement it starts read it.
            VFXcomponent.data = vfxData;
            VFXcomponent.GI_Init();
        }
    }

    public void CreateBird(VFXData vfxData)
    {
        // Birds ignore GenerateCount: exactly one object is made per entry.
        var go = GOM.CreateObjectLocal(GameObjectHandler.get.VFXObjectParent, Vector3.zero, Vector3.one, vfxData.Type);
        VFXEffectsBirds VFXcomponent = go.AddComponent<VFXEffectsBirds>();
        VFXcomponent.data = vfxData;
        VFXcomponent.GI_Init();
        
    }

    public void CreateDragonfly(VFXData vfxData)
    {
        for (int i = 0; i < vfxData.GenerateCount; i++)
        {
            var go = GOM.CreateObjectLocal(GameObjectHandler.get.VFXObjectParent, Vector3.zero, Vector3.one, vfxData.Type);
            VFXEffectsDragonfly VFXcomponent = go.AddComponent<VFXEffectsDragonfly>();
            VFXcomponent.data = vfxData;
            VFXcomponent.GI_Init();
        }
    }
    public void CreateCloud(VFXData vfxData)
    {
        for (int i = 0; i < vfxData.GenerateCount; i++)
        {
            var go = GOM.CreateObjectLocal(GameObjectHandler.get.VFXObjectParent, Vector3.zero, Vector3.one, vfxData.Type);
            VFXEffectsCloud VFXcomponent = go.AddComponent<VFXEffectsCloud>();
            VFXcomponent.data = vfxData;
            VFXcomponent.GI_Init();
        }
    }

    public void CreateWaterSplash(VFXData vfxData)
    {
        // Water splash attaches to an existing scene object found by name rather than spawning
        // one; if no object has that name, the entry is skipped.
        GameObject targetObject = GameObject.Find(vfxData.VFXType.targetObjectName);

        if (targetObject != null)
        {
            targetObject.AddComponent<VFXEffectsWaterSplash>();
        }
    }
}
