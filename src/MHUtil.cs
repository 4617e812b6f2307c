/*
 * Polygon helpers for 2D vertex arrays: area, point containment, conversion between Vector2 and
 * Vector3, and dropping the last vertex.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MHUtil {
	
	/// prototype
	public static float CalculateSurfaceSize(Vector2[] list) {
		// 면적구하기
		// s = (x1*y2 - x2*y1 + 
		// 		x2*y3 - x3*y2 +
		// 		..... +
		// 		xn*y1 - x1*yn)/2
		// n=list.Count일때.
		float temp = 0;
		for(int i=0; i<list.Length; i++) {
			if(i!=list.Length-1){
				float a = list[i].x * list[i+1].y;
				float b = list[i+1].x * list[i].y;
				temp += a-b;
			}else{
				// The last vertex pairs with vertex 0 to close the polygon; for the unit square
				// (0,0),(1,0),(1,1),(0,1) the terms are 0,1,1,0, so the area is 1.
				float a = list[i].x * list[0].y;
				float b = list[0].x * list[i].y;
				temp += a-b;
			}
		}
		temp *= 0.5f;
		// Abs gives the same result for either winding order.
		return Mathf.Abs(temp);
	}

	public static bool IsPointInPolygon(Vector2 point, Vector2[] polygon) {
		int polyCorners = polygon.Length;
		int j = 0;
		bool isIn = false;
		float x = point.x, y = point.y;
		float pix = 0, piy = 0, pjx = 0, pjy = 0;
		// Starting from the last vertex includes the closing edge.
		var tempPolygon = polygon[polyCorners-1];
		pjx = tempPolygon.x; pjy = tempPolygon.y;
		while(j<polyCorners) {
			pix = pjx; piy = pjy;

			tempPolygon = polygon[j++];
			pjx = tempPolygon.x; pjy = tempPolygon.y;

			// Flips on each edge that straddles the point's y and crosses that line right of the
			// point; the straddle test runs first, so the division never sees equal y values.
			isIn ^= (((piy>y) != (pjy>y)) && (x-pjx) < (y-pjy) * (pix-pjx)/(piy-pjy));
		}
		
		return isIn;
	}
	
	public static Vector2[] ConvertToVector2(this Vector3[] v3) {
		Vector2[] temp = new Vector2[v3.Length];
		for(int i=0; i<v3.Length; i++){
			temp[i] = new Vector2(v3[i].x, v3[i].y);
		}
		return temp;
	}

	public static Vector3[] ConvertToVector3(this Vector2[] v2, float zPos) {
		Vector3[] temp = new Vector3[v2.Length];
		for(int i=0; i<v2.Length; i++) {
			temp[i] = new Vector3(v2[i].x, v2[i].y, zPos);
		}
		return temp;
	}

	public static Vector2[] RemoveLast(this Vector2[] v2) {
		// Empty input gives null rather than an empty array.
		if(v2.Length<=0) return null;
		List<Vector2> list = new List<Vector2>(v2);
		list.RemoveAt(list.Count-1);
		return list.ToArray();
	}
	public static Vector3[] RemoveLast(this Vector3[] v3) {
		if(v3.Length<=0) return null;
		List<Vector3> list = new List<Vector3>(v3);
		list.RemoveAt(list.Count-1);
		return list.ToArray();
	}
}
