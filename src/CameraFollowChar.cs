/*
 * Each frame puts the camera 3 units behind and 3 above the target, aimed 5 units ahead of it;
 * inst holds the last awakened instance.
 */
using UnityEngine;

public class CameraFollowChar : MonoBehaviour {
	public Rigidbody target;
	float dist=3;
	public static CameraFollowChar inst;
	 // Use this for initialization
	void Awake(){
		inst=this;
	}
	void Update ()
	{	
		if(target){
		transform.forward=target.transform.forward;
		transform.position=target.position - target.transform.forward*dist + Vector3.up*3 ;
		transform.LookAt(target.position+ target.transform.forward*5);
		}
	}
}
