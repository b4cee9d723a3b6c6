/*
 * Reads the Horizontal and Vertical input axes each frame. It passes an accumulated, decaying
 * speed and the raw horizontal value to the Animator's "Speed" and "Direction" floats.
 */
using UnityEngine;
namespace telvinix {
    public class PlayerControl2 : MonoBehaviour {

        private Animator animator;

        private float lastV;
        private float lastH;

        private float speed;
        private float direction;

        public float maxVelocity = 10f;
        public float vstep = 0.1f;

        public float maxMove = 1.1f;
        // Use this for initialization
        void Start() {
            animator = this.GetComponent<Animator>();
            if (animator == null)
            {
                Debug.LogError("No animator found:" + gameObject.name) ;
            }
            lastV = 0f;
            lastH = 0f;
            speed = 0f;
            direction = 0f;

            Debug.Log("h=");
        }

        // Update is called once per frame
        void Update() {

            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            // Only the sign of the vertical input matters; its size is replaced by vstep.
            if (vertical > 0)
            {
                vertical = vstep;
            }
            if (vertical < 0)
            {
                vertical = -vstep;
            }

            // Speed decays by 1% per frame. Holding forward with vstep 0.1 settles where s = (s +
            // 0.1) * 0.99, about 9.9, so from rest the cap of 10 is not reached. Only the upper
            // bound is clamped, and reverse input drives speed negative, settling near -9.9.
            speed += vertical;
            speed *= 0.99f;
            Debug.Log("speed1=" + speed);
            if (speed > 10f) { speed = 10f; }

            direction = horizontal;
            Debug.Log("speed2=" + speed);
            animator.SetFloat("Speed", speed);
            animator.SetFloat("Direction", direction);

            lastV = vertical;
            lastH = horizontal;

        }
    }
}
