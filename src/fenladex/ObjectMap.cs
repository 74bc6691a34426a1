/*
 * Lets an inspector-edited list map enum values to Unity objects. Subclasses fix the enum and
 * object types. On Awake the list is turned into a dictionary keyed by enum value. A missing
 * object falls back to Default. The finished map is then passed to Dependencies.Set, and Get looks
 * objects up by integer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace fenladex {
	[Serializable]
	public class ObjectMapItem{
		public int EnumValue;
		public UnityEngine.Object Object;
	}
	
	public abstract class ObjectMapBase : MonoBehaviour {

		public UnityEngine.Object Default;
		public List<ObjectMapItem> Items;
		public abstract Type EnumType{ get; }
		public abstract Type ObjectType{ get; }
		
		protected virtual void Awake()
		{
			
		}
	}

	public abstract class ObjectMap<TEnum, TObject> : ObjectMapBase where TObject : UnityEngine.Object where TEnum : struct{
		
			
		/// <summary>
		/// Keys are boxed enum values, so lookups must convert integers to TEnum first.
		/// </summary>
		private Dictionary<Enum, TObject> objectMap = new Dictionary<Enum, TObject>();

		public TObject Get(int key)
		{
			TObject result = null;
			// An integer with no entry yields null.
			var eKey = (Enum)Enum.ToObject(EnumType, key);
			objectMap.TryGetValue(eKey, out result);
			
			return result;
		}
		
		protected override void Awake()
		{		
			base.Awake();
			foreach(var item in Items)
			{
				var obj = item.Object;
				// Entries with neither an object nor a Default are skipped.
				if(obj == null)
					obj = Default;
				// A repeated EnumValue makes Dictionary.Add throw ArgumentException during Awake.
				var key = (Enum)Enum.ToObject(EnumType, item.EnumValue);
				if(obj != null)
					objectMap.Add(key, (TObject)obj);
			}
			
			
			// Called only after every item is added, so the map is complete when it is registered.
			Dependencies.Set(this);

		}

		public override Type EnumType {
			get{
				return typeof(TEnum);
			}
		}

		public override Type ObjectType {
			get {
				return typeof(TObject);
			}
		}

	}


}
