/*
 * Typed event broadcasting. Each event class derives from MeventBase, and each closed
 * MeventDispatcher<T> keeps its own lazily created static instance. So there is one listener list
 * per event type. Dispatching hands the same event object to every listener in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeventBase
{
	public int DispatchIndex;
}

public class MeventDispatcher<T> where T : MeventBase
{
	static MeventDispatcher<T> instance;
	List<IMeventListener<T>> listeners = new List<IMeventListener<T>>();
	
	public static MeventDispatcher<T> Instance
	{
		get
		{
			if(instance == null)
				instance = new MeventDispatcher<T>();
			return instance;
		}
	}
	
	//---------------------------------------------------------
	public void AddListener(IMeventListener<T> listener)
	{
		// Duplicates are ignored, so a listener is called at most once per dispatch.
		if(!listeners.Contains(listener))
			listeners.Add(listener);
	}

	//---------------------------------------------------------
	public void RemoveListener(IMeventListener<T> listener)
	{
		if(listeners.Contains(listener))
			listeners.Remove(listener);
	}
	
	public void DispatchMevent(T mevent)
	{
		for(int i=0; i<listeners.Count; i++)
		{
			// Before each listener is called, the event records that listener's position in the
			// list.
			mevent.DispatchIndex = i;
			listeners[i].OnMevent(mevent);
		}
	}
}
