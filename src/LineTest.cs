/*
 * Draws a smoothed polyline through the transforms of a LinePath with a LineRenderer, rebuilding
 * it every frame from their current positions. GetPathPoints keeps both end points and any middle
 * point where the direction does not change. It replaces each corner with SmoothNum + 1 samples of
 * a quadratic Bezier curve from the previous point to the next, produced by GetLerpPoint. All
 * points are lifted to height 1.1 before they go to the renderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LineTest : MonoBehaviour
{
	
	public int SmoothNum = 10;//圆滑程度
	public float CornerOffest=.5f;//圆滑曲线偏移量
	public float moveSpeed = 5f;
	
	public LinePath SelectPath;
	
	public LineRenderer LineRenderer;
	public Transform MoveObj;
	
	int pathPointTotal;
	Vector3[] pathPointArray;
	List<Vector3> listNew = new List<Vector3>();
	private bool isMove = true;
	
	
	
	
	void Start()
	{
		if (!LineRenderer)
		{
			LineRenderer = GetComponent<LineRenderer>();
		}
	}

	private void OnDrawGizmos()
	{
	 
		for (var i = 0; i < SelectPath.Path.Length; i++)
		{
			var pos = SelectPath.Path[i].position;
			pos.y = 0.1f;
			Gizmos.DrawCube(pos, Vector3.one*1);
		}
	}



	void Update()
	{
		GetPathPointArray();
		GetPathPoints();
		
		Move();
		
		
	}
	
	//获取选择的路径点
	void GetPathPointArray()
	{
		pathPointTotal = SelectPath.Path.Length;
		pathPointArray = new Vector3[pathPointTotal];
		for (int i = 0; i < pathPointArray.Length; i++)
		{
			pathPointArray[i] = SelectPath.Path[i].position;
		}
	}

	/// <summary>
	/// 设置所有路径点
	/// </summary>
	void GetPathPoints()
	{
		listNew.Clear();
		listNew.Add(pathPointArray[0]);
		
		// The path must hold at least one point. With fewer than three the loop is skipped and
		// only the two ends are drawn, so a single point appears twice.
		for (int i = 1; i < pathPointArray.Length - 1; i++)
		{
			var start = pathPointArray[i - 1];
			var current = pathPointArray[i];
			var end = pathPointArray[i + 1];

			var d1 = current - start;
			var d2 = end - current;
			d1.Normalize();
			d2.Normalize();
			
			if (d1 != d2)
			{
				float maxnumber = SmoothNum;
				List<Vector3> arrayPoint = new List<Vector3>();
				arrayPoint.Add(start);
				arrayPoint.Add(current);
				arrayPoint.Add(end);
				for (int j = 0; j <= SmoothNum; j++)
				{
					listNew.Add(GetLerpPoint(arrayPoint.ToArray(), j, maxnumber)[0]);
				}
			}
			else
			{
				listNew.Add(current);
			}
			
			
		}
		

		//最后一个点
		listNew.Add(pathPointArray[pathPointArray.Length - 1]);

		LineRenderer.positionCount = listNew.Count;

		for (int i = 0; i < listNew.Count; i++)
		{
			var pos = listNew[i];
			pos.y = 1.1f;
			listNew[i] = pos;
		}

		LineRenderer.SetPositions(listNew.ToArray());
	}
	


	
	
	/// <summary>
	/// Each call lerps neighbouring points by pointNumber/maxNumber and drops one point, so three
	/// control points reduce to one after two rounds. For example, j = 5 of 10 gives 0.25*start +
	/// 0.5*current + 0.25*end.
	/// </summary>
	Vector3[] GetLerpPoint(Vector3[] array, int pointNumber, float maxNumber)
	{
		if (array.Length == 1)
		{
			return array;
		}

		Vector3[] newVectorArray = new Vector3[array.Length - 1];
		for (int i = 0; i < newVectorArray.Length; i++)
		{
			newVectorArray[i] = Vector3.Lerp(array[i], array[i + 1], pointNumber / maxNumber);
		}

		return GetLerpPoint(newVectorArray, pointNumber, maxNumber);
	}
	
	void Move()
	{
		if (isMove)
		{
		}
	}

	void OnReset()
	{
		isMove = true;
		transform.position = listNew[0];
	}
}
