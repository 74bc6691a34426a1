/*
 * Fixed-size ring of objects that hands them out in turn, wrapping back to the first after the
 * last. It is never refilled or grown after creation.
 */
using UnityEngine;
using System;

public class ObjectPool<T> {

	private T[] list;
	private int currentIndex;

	public ObjectPool (int size) {
		list = new T[size];
	}
	
	public ObjectPool (T[] objects) {
		list = objects;
	}
	
	// Fills with a prefab GameObject object:
	public void FillWithPrefab(GameObject prefab, Transform parent)
	{
		if(typeof(T) != typeof(GameObject))
			throw new Exception("T must be GameObject");
		
		for(int i=0;i<list.Length;i++)
		{	
			var clone = (GameObject)GameObject.Instantiate(prefab);
			clone.transform.parent = parent;
			// A generic T can't be cast straight from GameObject, so the value goes through
			// object; the type check above makes this cast succeed.
			list[i] = (T)(object)clone;
		}
	}
	
	public T Next()	{
		var result = list[currentIndex];
		// With three objects, calls return slots 0, 1, 2, then 0 again.
		currentIndex = (currentIndex + 1) % list.Length;
		return result;
	}
}
