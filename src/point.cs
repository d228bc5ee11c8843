/*
 * Value pair of integer x and y coordinates.
 */
using UnityEngine;

struct point
{
	public point(int x,int y):this()
	{
		this.x = x;
		this.y = y;
	}
	public int x;
	public int y;
}
