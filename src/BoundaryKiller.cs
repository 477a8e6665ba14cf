/*
 * Destroys any object whose collider leaves this trigger volume.
 */
using UnityEngine;

public class BoundaryKiller : MonoBehaviour 
{
	private void OnTriggerExit(Collider other) 
	{
		Destroy(other.gameObject);
	}
}
