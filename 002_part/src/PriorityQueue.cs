using UnityEngine;
using System;

/// <summary>
/// This is a min-heap on af, stored in the array with the root at 0 and the children of i at 2i+1
/// and 2i+2.
/// </summary>
[System.Serializable]
public class PriorityQueue : UnityScript.Lang.Array 
{
	public PriorityQueue()
	{
		this.Clear();
	}
	
	public virtual void swap(int i, int j)
	{
		PointScript a = (PointScript)this[i];
		this[i] = this[j];
		this[j] = a;
	}
	
	public virtual PointScript getOn(int i)
	{
		return (PointScript)this[i];
	}
	
	public virtual void Heapify(int i)
	{
		int l = 2*i + 1;
		int r = 2*i + 2;
		
		int min = i;
		if(l < length)
			if(getOn(l).af < getOn(min).af)
				min = l;
		
		if(r < length)
			if(getOn(r).af < getOn(min).af)
				min = r;
		
		if(min != i)
		{
			swap(i, min);
			
			Heapify(min);
		}
	}
	
	//This function update heap when we change element via i index
	public virtual void Heap_Change_Key(int i)
	{
		Heapify(i);
		// Sifting down and then up restores heap order whether af was raised or lowered.
		for (;(i > 0 && (getOn( (i-1)/2).af > getOn(i).af ) ); i=(i-1)/2)
			swap((i-1)/2, i);
	}
	
	public virtual void Heap_Insert(PointScript key)
	{
		this.Add(key);
		Heap_Change_Key(length-1);
	}
	
	public virtual PointScript Heap_Extract()
	{
		if (length == 0)
			return null;
		
        PointScript min = getOn(0);
        if (length > 1)
            this[0] = this.Pop();//pop the last leaf element in the array
        else
            this.Pop();// pop the only remaining element in the array 
        Heapify(0);
        return min;
	}
}
