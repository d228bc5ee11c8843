/*
 * Lays reward items out on a circle and spins the wheel with ComputeWheelParams. A TurnWheel call
 * builds the motion from cell counts. Update applies it each frame relative to the starting angle
 * and passes _bonusIndex to onTurnComplete when the spin ends. UpdateContent seeds _bonusIndex,
 * which TurnWheel uses to land on a requested slot.
 */
using System;
using System.Collections.Generic;
using Model.Data;
using UnityEngine;
using wordScape.UI;

public class WheelRewardLayout : EasyMonoBehaviour
{
	private class LayoutInfo
	{
		public Vector3 position;
		public Quaternion rotate;
	}

	public RewardData selectReward;
	public int slowdownCell;
	public Transform wheelTf;

	private bool turnWheel;
	private float rotateTime;
	public System.Action<int> onTurnComplete;
	private ComputeWheelParams wheelParams;
	public List<RewardData> RewardList;
	private int _bonusIndex;

	[Range(-360.0f, 360.0f)]
	public float start= -90;

	public int speedupCell = 8;
	public float speedupT = 0.3f;

	public void TurnWheel(int bonusIndex)
	{
		int count = RewardList.Count;
		if (count == 0)
		{
			count = transform.childCount;
		}

		if (count == 0)
		{
			return;
		}

		float unitD = 360f / count;

		int uniformCell = 1;
		speedupCell = 2 * count - 1;
		// Speedup and uniform phases cover 2 times count cells, a whole number of turns, so only
		// slowdownCell decides the stop. For example, with 8 cells, current index 2 and target 5:
		// speedupCell is 15 and slowdownCell is 5+24-2=27, a net shift of 3 cells.
		slowdownCell = bonusIndex + 3 * count - _bonusIndex;
		Debug.Log(slowdownCell);
		float speedupD = speedupCell * unitD;
		float uniformD = uniformCell * unitD;
		float slowdownD = slowdownCell * unitD;

		wheelParams = ComputeWheelParams.GetParams2(
			speedupT,
			speedupD,
			uniformD,
			slowdownD);
		wheelParams.baseD = wheelTf.localRotation.eulerAngles.z;

		_bonusIndex = bonusIndex;
		rotateTime = 0;

		turnWheel = true;
	}

	public void TurnWheel()
	{
		int count = RewardList.Count;
		if (count == 0)
		{
			count = transform.childCount;
		}

		if (count == 0)
		{
			return;
		}

		float unitD = 360f / count;

		int uniformCell = 1;
		// Adds 0 to count-1 random cells to the previous slowdownCell and reuses speedupCell, so
		// it depends on values left by an earlier spin or the inspector.
		slowdownCell += UnityEngine.Random.Range(0, count);
		float speedupD = speedupCell * unitD;
		float uniformD = uniformCell * unitD;
		float slowdownD = slowdownCell * unitD;

		wheelParams = ComputeWheelParams.GetParams2(
			speedupT,
			speedupD,
			uniformD,
			slowdownD);
		wheelParams.baseD = wheelTf.localRotation.eulerAngles.z;

		// The new landing index is the total number of cells moved, taken modulo count.
		_bonusIndex = (_bonusIndex + speedupCell + uniformCell + slowdownCell) % count;

		rotateTime = 0;

		turnWheel = true;
	}

	public void UpdateContent()
	{
		// Random offset: child i shows reward (i+offset) mod count. For example, with 4 rewards
		// and offset 1 the children show 1, 2, 3, 0. This needs at least as many children as
		// rewards.
		_bonusIndex = UnityEngine.Random.Range(0, RewardList.Count);
		for (int i = 0; i < RewardList.Count; i++)
		{
			transform.GetChild(i).GetComponent<UIBonusItem>().Show(RewardList[(i + _bonusIndex) % RewardList.Count]);
		}
	}

	public void LayoutChildren()
	{
		Transform tf = transform;
		for (int i = 0; i < tf.childCount; ++i)
		{
			Transform itemTf = tf.GetChild(i);

			Vector3 p = itemTf.localPosition;
			// Keeps each item's existing distance from the center and changes only its angle.
			float radius = Mathf.Sqrt(p.x * p.x + p.y * p.y);

			int count = RewardList.Count != 0 ? RewardList.Count : tf.childCount;

			LayoutInfo layoutInfo = ComputePosition(i, count, start, radius);
			itemTf.localPosition = layoutInfo.position;
			itemTf.localRotation = layoutInfo.rotate;
		}
	}


	void Update()
	{
		if (turnWheel)
		{
			rotateTime += Time.deltaTime;
			float z = wheelParams.ComputeRotate(rotateTime) + wheelParams.baseD;
			wheelTf.localRotation = Quaternion.Euler(0, 0, z);

			// The final frame is already at totalD, because ComputeRotate clamps past the end.
			if (rotateTime >= wheelParams.totalT)
			{
				turnWheel = false;
				if (onTurnComplete != null)
				{
					onTurnComplete(_bonusIndex);
				}
			}
		}
	}

	private LayoutInfo ComputePosition(int index, int count, float start, float radius)
	{
		LayoutInfo info = new LayoutInfo();
		float unitRadian = Mathf.PI * 2 / count;
		float startRadian = Mathf.Deg2Rad * start;
		// For example, with count 4 and start -90, index 1 sits at 0 degrees on the positive x
		// axis, with rotation 0.
		float radian = index * unitRadian + startRadian;
		float degree = radian * Mathf.Rad2Deg;
		float sin = Mathf.Sin(radian);
		float cos = Mathf.Cos(radian);
		info.position = new Vector3(cos * radius, sin * radius);
		info.rotate = Quaternion.Euler(0, 0, degree);
		return info;
	}
}
