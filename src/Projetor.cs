using UnityEngine;

/// <summary>
/// Follows target each frame and destroys itself once the target is gone or was never set.
/// </summary>
public class Projetor : MonoBehaviour 
{
	public Transform target;
	
	// Update is called once per frame
	void Update () 
	{
		if(target)
		{
			this.transform.position = target.position;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void Set(Transform target)
	{
		this.target = target;
	}
}
