/*
 * Turns touches, or the mouse where there is no touch screen, into target wheel speeds; FullBrake
 * forces both wheels to zero even while input is disabled.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {
	public bool InputEnabled = true;
	public bool FullBrake;
	public float Sensitivity = 10f;

	Vector3 lastMousePosition;

	void Awake() {
		Dependencies.Set<InputHandler>(this);
	}

	void Update() {
		Player player = Dependencies.Get<Player>();
		if (FullBrake) {
			player.wheelLeft.SetTargetRPM(0);
			player.wheelRight.SetTargetRPM(0);
			return;
		}
		if (!InputEnabled) {
			return;
		}

		if (InputHelper.HasTouchScreen()) {
			foreach (Touch touch in Input.touches) {
				Push(player, touch.position.x, touch.deltaPosition.y);
			}
		} else {
			if (Input.GetMouseButton(0)) {
				float deltaY = Input.GetMouseButtonDown(0) ? 0 : Input.mousePosition.y - lastMousePosition.y;
				Push(player, Input.mousePosition.x, deltaY);
			}
			lastMousePosition = Input.mousePosition;
		}
	}

	void Push(Player player, float x, float deltaY) {
		PlayerWheel wheel = x < Screen.width / 2f ? player.wheelLeft : player.wheelRight;
		// The screen half picks the wheel; e.g. 12 pixels up on a 1200-pixel-high screen gives
		// 0.01 × 10 = 0.1.
		wheel.SetTargetRPM(deltaY / Screen.height * Sensitivity);
	}
}
