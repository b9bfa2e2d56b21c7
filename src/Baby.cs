/*
 * Marks a baby as bought by making its Rigidbody2D non-kinematic, then reads that flag back.
 */
using UnityEngine;

public class Baby : MonoBehaviour {
	public Rigidbody2D rigid;

	public void bought(){
		if(rigid!=null){
			rigid.isKinematic = false;
		}
	}
	public bool isBought{
		get{
			if(rigid!=null){
				return !rigid.isKinematic;
				
			}
			return false;
		}
	}
}
