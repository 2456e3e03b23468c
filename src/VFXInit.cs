/*
 * Loads the effect list from the XML data file into VFXHandler and creates the effects, once until
 * cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class VFXInit : MonoBehaviour
{
    bool inited;

    public void Do_Load()
    {
        // Repeat calls do nothing until Do_Clear resets the flag; a new load then replaces
        // vfxsData with a fresh list.
        if (!inited)
        {

            var handler = VFXHandler.get;
            handler.vfxsData = new List<VFXData>();

            XMLManager<VFXTypeData> xmlManager = new XMLManager<VFXTypeData>();

            List<VFXTypeData> dataList = xmlManager.Load(StaticData.GAME_VFX_DATA_FILE_NAME);

            for (int i = 0; i < dataList.Count; i++)
            {
                var data = VFXHandler.get.data.GetDataFromTypeData(dataList[i]);
                handler.vfxsData.Add(data);
            }

            handler.VFX_Load();

            inited = true;
        }
    }

    public void Do_Save()
    {
    }

    public void Do_Clear()
    {
        if (inited)
        {
            inited = false;
        }
    }
}
