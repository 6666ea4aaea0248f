// Stand-in for Spine's example classes SpineboyBeginnerModel and SpineGauge: only what the sample scripts call.
using System;
using UnityEngine;

namespace Spine.Unity.Examples
{
    public enum SpineBeginnerBodyState
    {
        Idle,
        Running,
        Jumping
    }

    // Records what the input asks for: move speed and facing, a jump that lasts jumpDuration, shots at most every shootInterval.
    public class SpineboyBeginnerModel : MonoBehaviour
    {
        public SpineBeginnerBodyState state;
        public bool facingLeft;
        public float currentSpeed;

        public float jumpDuration = 1.2f;
        public float shootInterval = 0.12f;

        public event Action ShootEvent;

        private float m_JumpEndTime;
        private float m_LastShootTime = float.NegativeInfinity;

        public void TryJump()
        {
            if (state == SpineBeginnerBodyState.Jumping)
            {
                return;
            }
            state = SpineBeginnerBodyState.Jumping;
            m_JumpEndTime = Time.time + jumpDuration;
        }

        public void TryShoot()
        {
            if (Time.time - m_LastShootTime < shootInterval)
            {
                return;
            }
            m_LastShootTime = Time.time;
            if (ShootEvent != null)
            {
                ShootEvent();
            }
        }

        public void TryMove(float speed)
        {
            currentSpeed = speed;
            if (speed != 0f)
            {
                facingLeft = speed < 0f;
            }
            if (state != SpineBeginnerBodyState.Jumping)
            {
                state = speed == 0f ? SpineBeginnerBodyState.Idle : SpineBeginnerBodyState.Running;
            }
        }

        void Update()
        {
            // Here a jump is only a timed state; Spine's example moves the transform up and down,
            // then sets Idle.
            if (state == SpineBeginnerBodyState.Jumping && Time.time >= m_JumpEndTime)
            {
                state = currentSpeed == 0f ? SpineBeginnerBodyState.Idle : SpineBeginnerBodyState.Running;
            }
        }
    }

    public class SpineGauge : MonoBehaviour
    {
        /// <summary>
        /// Only stored; Spine's example poses its skeleton from it each Update.
        /// </summary>
        public float fillPercent = 0;
    }
}
