/*
 * Keeps an in-memory collection of StorableObject records, indexed by name, that is parsed from a
 * serialized string and written back on save. Subclasses decide how that string is read, written,
 * serialized and parsed. Loading is lazy: accessors call AssertObjectsAreLoaded, and Awake unloads
 * so that nothing is held until Start (when loadOnStart is set) or the first access. The list and
 * the name dictionary must stay in step. Every object added is given this manager through
 * SetManager, and cleared or deleted objects are disposed. The non-generic base lets code handle a
 * manager without knowing T_DATA.
 */
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;
using GARVINOR.Plugins.Transform;

namespace GARVINOR.Plugins.DataStorage{
public abstract class DataStorageManager<T_DATA> : DataStorageManager_Generic where T_DATA : StorableObject, new()
{

		[SerializeField] bool areObjectsLoaded;
		[SerializeField] bool loadOnStart = true;
		[SerializeField] List<T_DATA> loadedObjects = new List<T_DATA>();
		/// <summary>
		/// Not serialized and rebuilt on load and save, so names act as unique keys.
		/// </summary>
		Dictionary<string, T_DATA> loadedObjectsByName = new Dictionary<string, T_DATA>();
		[Button("Reload objects", "ReloadObjects", true)]
		public bool _ReloadObjectsButton;
		[Button("Unload objects", "UnloadObjects", true)]
		public bool _UnloadObjectsButton;
		[Button("Save objects", "SaveObjects", true)]
		public bool _SaveObjectsButton;

		protected abstract string ReadObjectsSerial ();
		protected abstract void WriteObjectsSerial (string objectsSerial);
		protected abstract string SerializeObjects (List<T_DATA> objects);
		protected abstract T_DATA[] DeserializeObjects (string serializedObjects);

		protected DataStorageManager()
		{
		}

		protected override void Awake ()
		{
				base.Awake ();

				UnloadObjects ();
		}

		void Start () {
				if (loadOnStart) {
						AssertObjectsAreLoaded ();
				}
		}

		public virtual void AssertObjectsAreLoaded ()
		{
				if (!areObjectsLoaded) {
						LoadObjects ();
				}
		}

		protected void LoadObjects ()
		{
				string objectsSerial = ReadObjectsSerial ();
				LoadObjects (objectsSerial);
		}

		protected void LoadObjects (string objectsSerial)
		{
				// Clearing first disposes the old records, so a reload never mixes old and new
				// ones.
				ClearObjects ();

				if (!string.IsNullOrEmpty (objectsSerial)) {
						T_DATA[] serializableObjects = DeserializeObjects (objectsSerial);
						if (serializableObjects != null) {
								for (int i = 0; i < serializableObjects.Length; i++) {
										T_DATA serializableObject = serializableObjects [i];
										// When names repeat, the first record is kept and the
										// later ones are logged and dropped.
										if (loadedObjectsByName.ContainsKey (serializableObject.Name)) {
												Debug.LogErrorFormat ("\"{0}\" already loaded!", serializableObject.Name);
										} else {
												serializableObject.SetManager (this);
												loadedObjectsByName.Add (serializableObject.Name, serializableObject);
												loadedObjects.Add (serializableObject);
										}
								}
						}
				}

				// Set even for an empty serial, so a missing store counts as loaded and is not
				// read again on each access.
				areObjectsLoaded = true;
		}

		public override object GetObjects_Generic ()
		{
				return GetObjects();
		}

		public virtual List<T_DATA> GetObjects ()
		{
				AssertObjectsAreLoaded ();

				return loadedObjects;
		}

		public int GetObjectsCount ()
		{
				AssertObjectsAreLoaded ();

				return loadedObjects != null ? loadedObjects.Count : 0;
		}

		public T_DATA GetObject (string objName, bool logError = true)
		{
				AssertObjectsAreLoaded ();

				T_DATA obj = default(T_DATA);
				// On a miss this returns default, which is null for these class types.
				if (!loadedObjectsByName.TryGetValue(objName, out obj)) {
						if (logError)
						{
                            Debug.LogErrorFormat("Unable to find \"{0}\"!", objName);
						}
						return default(T_DATA);
				}

				return obj;
		}

		public void AddObject (T_DATA serializableObject, bool save = true)
		{
				AssertObjectsAreLoaded ();

				serializableObject.SetManager (this);
				// Dictionary.Add throws on a duplicate name before the list is touched, so the
				// list gains nothing in that case.
				loadedObjectsByName.Add (serializableObject.Name, serializableObject);
				loadedObjects.Add (serializableObject);

				if (save)
				{
                    SaveObjects();
				}
		}

		public void DeleteObject (string objName, bool save = true)
		{
				// Goes through GetObject, which logs when the name is absent, and nothing is
				// deleted then.
				T_DATA serializableObject = GetObject(objName);
				if (serializableObject != null)
				{
						DeleteObject (serializableObject, save);
				}
		}

	public override void DeleteObject_Generic (object serializableObject, bool save = true)
	{
				DeleteObject (serializableObject as T_DATA, save);
	}

		public void DeleteObject (T_DATA serializableObject, bool save = true)
		{
				AssertObjectsAreLoaded ();

				loadedObjects.Remove (serializableObject);
				loadedObjectsByName.Remove (serializableObject.Name);
				serializableObject.Dispose ();

				if (save)
				{
                    SaveObjects();
				}
		}

		public void DeleteAllObjects (bool save = true)
		{
				AssertObjectsAreLoaded ();

				ClearObjects ();

				if (save)
				{
						SaveObjects ();
				}
		}

        public override object DuplicateObject_Generic(object originalObject, string duplicateName)
        {
				return DuplicateObject (originalObject as T_DATA, duplicateName);
        }

	public T_DATA DuplicateObject (T_DATA originalObject, string duplicateName)
	{
				// The copy goes through AddObject with save left on, so duplicating writes the
				// store at once, and the duplicate name must not already be in use.
				T_DATA obj = new T_DATA ();
				obj.Name = duplicateName;
				obj.CopyData (originalObject);
				AddObject (obj);
				return obj;
	}

	[ContextMenu ("SaveObjects")]
	public override void SaveObjects ()
	{
				AssertObjectsAreLoaded ();

				// A renamed object is found under its new name only
				loadedObjectsByName.Clear ();
				// Indexer assignment instead of Add: if two objects now share a name, the later
				// one in the list wins instead of throwing.
				for (int i = 0; i < loadedObjects.Count; i++) {
						loadedObjectsByName [loadedObjects [i].Name] = loadedObjects [i];
				}

				string objectsSerial = SerializeObjects (loadedObjects);
				WriteObjectsSerial (objectsSerial);
	}

	public void CopyObjectsTo (DataStorageManager<T_DATA> targetManager)
	{
				AssertObjectsAreLoaded ();

				List<T_DATA> sourceObjects = GetObjects ();
				for (int i = 0; i < sourceObjects.Count; i++) {
						T_DATA sourceObject = sourceObjects [i];
						T_DATA targetObject = new T_DATA ();
						targetObject.Name = sourceObject.Name;
						targetObject.CopyData (sourceObject);
						// Each add skips saving, and the single save below writes the target once.
						targetManager.AddObject (targetObject, false);
				}

				targetManager.SaveObjects ();
	}

		void ClearObjects ()
		{
			for (int i = 0; i < loadedObjects.Count; i++)
			{
				// Every record is disposed before the containers are emptied.
				loadedObjects[i].Dispose();
			}

			loadedObjects.Clear ();
			loadedObjectsByName.Clear ();
		}

		public override void UnloadObjects ()
		{
				ClearObjects ();

				// Resetting the flag makes the next access read the store again.
				areObjectsLoaded = false;
		}

		[ContextMenu ("ReloadObjects")]
		public void ReloadObjects ()
		{
				// Discards the current objects, including any unsaved changes, and rereads the
				// store.
				UnloadObjects ();

				AssertObjectsAreLoaded ();
		}
    }
    /// <summary>
    /// Lets code call list, delete, duplicate, save and unload on a manager without knowing its
    /// data type.
    /// </summary>
    public abstract class DataStorageManager_Generic : AdvancedMonoBehaviour
    {

        public abstract object GetObjects_Generic();
        public abstract void DeleteObject_Generic(object serializableObject, bool save = true);
        public abstract object DuplicateObject_Generic(object originalObject, string duplicateName);
        public abstract void SaveObjects();
        public abstract void UnloadObjects();
    }
}
