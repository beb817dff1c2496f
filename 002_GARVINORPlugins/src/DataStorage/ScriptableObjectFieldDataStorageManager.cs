/*
 * Keeps the JSON in a StringHolder asset's str field; each write sets the field and logs an error
 * about editor-only saving.
 */
using UnityEngine;

namespace GARVINOR.Plugins.DataStorage{
public class ScriptableObjectFieldDataStorageManager<T_DATA> : JsonDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

    [SerializeField] StringHolder serialHolder;

    protected override string ReadObjectsSerial()
    {
        return serialHolder.str;
    }

    protected override void WriteObjectsSerial(string objectsSerial)
    {
        serialHolder.str = objectsSerial;
        Debug.LogError("ScriptableObjectFieldDataStorageManager can only save in editor mode!");
    }
}
}
