/*
 * On every physics step, draws a red cross at a point on the box and logs the box's world size.
 */
using UnityEngine;

public class TestBoxEdge : MonoBehaviour
{
	public Vector3 cross;
	public BoxCollider box;

	void Start () {
		
	}

	void FixedUpdate () {
		JackUtils.DebugDrawCross( JackUtils.GetBoxEdge_inWorld( box, cross ), Color.red, 0);
		Debug.Log(JackUtils.GetBoxSize_inWorld( box ));
	}
}
