/*
 * Two-dimensional grid whose cells each hold a list of items, so several objects can share one
 * cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridContainer<T>{
	
	public int Width;
	public int Height;
	
	public GridContainer(int width, int height)
	{
		Width = width;
		Height = height;
		
		// Every cell gets its own empty list up front, so Get never returns null for an index in
		// range.
		data = new List<T>[width,height];
		for (int ix=0; ix < width; ++ix){
	    	for (int iy=0; iy < height; ++iy){
	        	data[ix,iy] = new List<T>();
	    	}
		}
	}
	
	public List<T> Get(int x, int y)
	{
		return data[x,y];
	}
	
	public void Add(int x, int y, T obj)
	{
		data[x,y].Add(obj);
	}	
	
	public void Remove(int x, int y, T obj)
	{
		data[x,y].Remove(obj);
	}
	
	public void Clear(int x, int y)
	{
		data[x,y].Clear();
	}
	
	/// <summary>
	/// Get, Add, Remove and Clear do no bounds check, so an index outside the grid throws
	/// IndexOutOfRangeException from the array.
	/// </summary>
	public bool Valid(int x, int y)
	{
		return (x >= 0 && x < Width && y >= 0 && y < Height);
	}
	
	
	private List<T>[,] data;
}
