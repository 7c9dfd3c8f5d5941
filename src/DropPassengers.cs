/*
 * Walks its object toward DropTarget at two units per second, facing it and playing "walking" each
 * frame.
 */
using UnityEngine;

public class DropPassengers : MonoBehaviour
{
	public Transform DropTarget;

	void Start()
	{

	}

	void Update()
	{
		gameObject.GetComponent<Animator>().Play("walking");
		gameObject.transform.LookAt(DropTarget);
		transform.position = Vector3.MoveTowards(transform.position, DropTarget.position, 2 * Time.deltaTime);
	}
}
