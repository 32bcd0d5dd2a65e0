/*
 * Moves a sprite in a straight line to a given point at a fixed speed once it has been given a
 * target, then destroys its own object on arrival.
 */
using UnityEngine;

public class ChipMove : MonoBehaviour {
	private float speed;

	private Vector2 _direction;
	private bool isReady;
	private Vector2 _destination;

	private void Awake() {
		speed = 15.0f;
		isReady = false;
	}

	// Use this for initialization
	private void Start() {
	}

	public void SetImageAndDirection(Sprite imgChipMove, Vector2 destination) {
		this.GetComponent<SpriteRenderer>().sprite = imgChipMove;
		_destination = destination;
		isReady = true;
	}

	// Update is called once per frame
	private void Update() {
		if (isReady) {
			this.transform.position = Vector3.MoveTowards(this.transform.position, _destination, speed * Time.deltaTime);
			// MoveTowards lands exactly on the target once the remaining distance fits within one
			// step, so this exact equality check does end the trip.
			if (this.transform.position.x == _destination.x && this.transform.position.y == _destination.y) {
				Destroy(this.gameObject);
			}
		}
	}
}
