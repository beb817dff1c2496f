using System;
using UnityEngine;
using Newtonsoft.Json;

namespace GARVINOR.Plugins.DataStorage{
[Serializable]
public abstract class StorableObject
{

		[JsonProperty]
		public string Name;

		[JsonIgnore]
		public DataStorageManager_Generic StorageManager { get; private set; }

		protected StorableObject()
		{
		}

		protected StorableObject(string name)
		{
				Name = name;
		}

		public void SetManager (DataStorageManager_Generic storageManager)
		{
				StorageManager = storageManager;
		}

		// Copies the data only: the managers set the Name of the copy themselves.
		public virtual void CopyData (StorableObject originalObject)
		{
		}

		public virtual void Save ()
		{
				if (StorageManager == null) {
						Debug.LogWarningFormat ("\"{0}\" has no storage manager, not saved!", Name);
						return;
				}
				StorageManager.SaveObjects ();
		}

		public void Delete ()
		{
				StorageManager.DeleteObject_Generic (this);
		}

		public StorableObject Duplicate (string newName)
		{
				return StorageManager.DuplicateObject_Generic (this, newName) as StorableObject;
		}

		public void Dispose ()
		{
				StorageManager = null;
		}

		// List elements are named after their data.
		public override string ToString ()
		{
				return Name;
		}
    }
}
