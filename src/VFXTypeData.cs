/*
 * Serializable entry for one effect in the XML list, converted into runtime effect data on load.
 */
using System;

[Serializable]
public class VFXTypeData
{
    public string ID;
    public string UID;
    public string Type;
    public GameObjectType VFXType;
    public float SpeedTime;
    public SerializableVector BorderLeftUp;
    public SerializableVector BorderRightDown;
    public int GenerateCount;
}
