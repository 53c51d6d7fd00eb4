/*
 * Trigger volume that sends an entering ball back to its spawn point, held kinematic, and flags
 * its removal to GameManager, and destroys pins, pin parts and zombies that enter.
 */
using UnityEngine;

/// <summary>
/// ボールを消す処理
/// </summary>

public class RemoveBall : MonoBehaviour {
	public Transform BallSpawnPos;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Ball") {
			BallController.State = BallController.STATE_ATTACK;
			other.transform.position = BallSpawnPos.position;
			other.rigidbody.isKinematic = true;
			// ゾンビ死亡の次はリセットも兼ねて
			GameManager.Instance.SetIsBallRemove( true );
		} else if (other.tag == "Pin") {
			Destroy(other.gameObject);
		} else if (other.tag == "PinChild") {
			Destroy(other.transform.parent.gameObject);
		} else if (other.tag == "zombie") {
			Destroy(other.gameObject);
		}
	}
}
