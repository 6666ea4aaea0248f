/*
 * Each frame, reads the named axis and buttons and forwards them to the model's Try methods.
 * OnValidate fills a missing model from the same object. Shooting repeats while the button is
 * held, but a jump fires only on the press frame.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class SpineboyBeginnerInput : MonoBehaviour {
		public SpineboyBeginnerModel model;

		public string horizontalAxis = "Horizontal";
		public string attackButton = "Fire1";
		public string jumpButton = "Jump";

		void OnValidate () {
			if (model == null)
				model = GetComponent<SpineboyBeginnerModel>();
		}

		void Update () {
			if (model == null) return;

			float horizontal = Input.GetAxisRaw(horizontalAxis);
			model.TryMove(horizontal);

			bool attackHeldDown = Input.GetButton(attackButton);
			if (attackHeldDown)
				model.TryShoot();

			bool jumpPressed = Input.GetButtonDown(jumpButton);
			if (jumpPressed)
				model.TryJump();
		}
	}
}
