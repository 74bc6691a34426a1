/*
 * A static registry holding one object per exact type: Set replaces any earlier entry for that
 * type, and Get returns it, or returns null, with a warning unless silent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Dependencies {
	static Dictionary<Type, object> registered = new Dictionary<Type, object>();

	public static void Set<T>(T obj) {
		registered[typeof(T)] = obj;
	}

	public static T Get<T>(bool silent = false) where T : class {
		object obj;
		if (registered.TryGetValue(typeof(T), out obj)) {
			return (T)obj;
		}
		if (!silent) {
			Debug.LogWarning("Dependency not found: " + typeof(T).Name);
		}
		return null;
	}
}
