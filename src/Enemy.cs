using UnityEngine;

/// <summary>
/// Obstacle on the road. The tagged collider is a child; its PowerUp moves it.
/// </summary>
public class Enemy : MonoBehaviour 
{
	/// <summary>
	/// Thrown-body prefab, a RagDestruction with a Rigidbody.
	/// </summary>
	public GameObject ragDoll;

	/// <summary>
	/// Throws the body from where the obstacle stands, sideways and spinning at random, and
	/// removes the obstacle.
	/// </summary>
	public void CallDestroy()
	{
		GameObject body = (GameObject)Instantiate(ragDoll, transform.position, Quaternion.identity);
		body.GetComponent<RagDestruction>().SetVelocity(Random.Range(-5.0f, 5.0f), Random.Range(-360.0f, 360.0f));
		Destroy(this.gameObject);
	}
}
