/*
 * Toggles obj and its child named CollectObj together. That child must exist.
 */
using UnityEngine;

public class CollectObj : MonoBehaviour
{
	public GameObject obj;
	
	public void SetEnable(bool b)
	{
		obj.SetActive(b);
		obj.transform.Find("CollectObj").gameObject.SetActive(b);
	}
}
