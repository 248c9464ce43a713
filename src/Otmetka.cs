/*
 * GetNext returns a random entry of list_otm; an empty list throws.
 */
using UnityEngine;

public class Otmetka : MonoBehaviour {
	public Otmetka[] list_otm;
	public Otmetka GetNext(){
		return  list_otm[Random.Range(0,list_otm.Length)];
	}
}
