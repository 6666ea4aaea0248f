/*
 * Each Space press takes 10 health, updates the text, and plays hit then looping idle while health
 * stays above zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity.Examples {
	public class AttackSpineboy : MonoBehaviour {

		const int maxHealth = 100;
		int currentHealth = maxHealth;
		public SkeletonAnimation spineboy;
		public SpineGauge gauge;
		public Text healthText;

		void Update () {
			if (Input.GetKeyDown(KeyCode.Space)) {
				currentHealth -= 10;
				healthText.text = currentHealth + "/" + maxHealth;

				if (currentHealth > 0) {
					spineboy.state.SetAnimation(0, "hit", false);
					spineboy.state.AddAnimation(0, "idle", true, 0);
					gauge.fillPercent = (float)currentHealth / (float)maxHealth;
				} else if (currentHealth >= 0) {
					gauge.fillPercent = 0;
					spineboy.state.SetAnimation(0, "death", false).TrackEnd = float.PositiveInfinity;
				}
			}
		}
	}
}
