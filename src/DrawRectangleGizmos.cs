/*
 * Draws a gizmo rectangle outline on the y = 0 plane, cornered at the object's x/z position and
 * spanning SizeX along x and SizeY along z.
 */
using UnityEngine;

public class DrawRectangleGizmos : MonoBehaviour {
	
	public int startX;
	public int startY;
	public int SizeX;
	public int SizeY;
	public Color color;

	void OnDrawGizmos(){
		// Recomputed on each draw, so values typed into the inspector are overwritten; the cast
		// truncates, e.g. 3.7 becomes 3.
		startX = (int)transform.position.x;
		startY = (int)transform.position.z;

		Gizmos.color = color;
		Gizmos.DrawLine(new Vector3(startX, 0 ,startY), new Vector3(startX + SizeX, 0 ,startY));
		Gizmos.DrawLine(new Vector3(startX, 0 ,startY), new Vector3(startX, 0 ,startY + SizeY));
		Gizmos.DrawLine(new Vector3(startX + SizeX, 0 ,startY), new Vector3(startX + SizeX, 0 ,startY + SizeY));
		Gizmos.DrawLine(new Vector3(startX, 0 ,startY + SizeY), new Vector3(startX + SizeX, 0 ,startY + SizeY));
	}

	void OnDrawGizmosSelected(){
	}

}
