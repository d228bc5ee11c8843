/*
 * A serializable path point with two optional curve handles stored as offsets; the properties
 * expose them as absolute positions, so moving point moves both handles.
 */
using System;
using UnityEngine;

[Serializable]
public class LinePoint
{
	public Vector2 nextCurvePoint
	{
		get
		{
			return this.nextCurveOffset + this.point;
		}
		set
		{
			this.nextCurveOffset = value - this.point;
		}
	}

	public Vector2 prvCurvePoint
	{
		get
		{
			return this.prvCurveOffset + this.point;
		}
		set
		{
			this.prvCurveOffset = value - this.point;
		}
	}

	public Vector2 point;

	public bool isNextCurve;

	public Vector2 nextCurveOffset;

	public bool isPrvCurve;

	public Vector2 prvCurveOffset;
}
