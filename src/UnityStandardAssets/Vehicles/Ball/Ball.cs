/*
 * Drives a physics ball that rolls by torque and force, jumps only when a short downward ray hits
 * ground, and plays sounds and sparks on impacts and jumps. BallUserControl owns the run: it
 * copies tuning from Manager into the public fields, calls Move on every physics step with a
 * direction, a jump request and a pause flag, and reads and writes the jump budget and recovery
 * counters. When jumps are limited, a jump is charged against the budget on the first later Move
 * call that applies no jump impulse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Ball
{
    public class Ball : MonoBehaviour

    {
        [HideInInspector]
        public float m_recover;         
        [HideInInspector]
		public int m_blink;
        public float m_MovePower;           // The force added to the ball to move it.
        public bool m_UseTorque;            // Whether or not to use torque to move the ball.
        public float m_MaxAngularVelocity;  // The maximum velocity the ball can rotate at.
        public float m_JumpPower;           // The force added to the ball when it jumps.
		[HideInInspector]
		public GameObject m_Particle;
        /// <summary>
        /// Set when a limited jump has been made and not yet subtracted from jumps.
        /// </summary>
        private bool oduzimamoJump;
        /// <summary>
        /// Jump icons; the controller indexes slots 0 to 9, so this array needs ten entries.
        /// </summary>
        public GameObject[] skok;
        public float RecoveryTime = 1.5f;
        public int BlinkRate = 10;
        /// <summary>
        /// Index 0 follows rolling speed, 1 plays on collisions and 2 on jumps; the controller also
        /// uses indices 3 to 8, so at least nine entries are needed.
        /// </summary>
        public AudioSource[] SFXSound;

        private const float k_GroundRayLength = 1f; // The length of the ray to check if the ball is grounded.
        [HideInInspector]
        public Rigidbody m_Rigidbody;
		[HideInInspector]
		public int jumps;
		[HideInInspector]
		public bool jumpsMatter;

        private bool jumpState;

        private ParticleSystem iskrice;

        private void SetAngularVelocity()
        {
            // Called from Start and again by the controller through SendMessage after it changes
            // m_MaxAngularVelocity.
            GetComponent<Rigidbody>().maxAngularVelocity = m_MaxAngularVelocity;
        }

        void OnCollisionEnter(Collision collision)
        {
            SFXSound[1].Play();
            m_Particle.SetActive(true);
            iskrice.Play();

            if (collision.collider.tag == "movingbox")
            {
                Manager.instanca.metalImpact.Play();
            }

        }


        void Awake()
        {
            // Set up the reference.
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        void Start()
        {

            SetAngularVelocity();
            this.m_recover = 0;
            this.m_blink = this.BlinkRate;
            // m_Particle must carry a ParticleSystem, because collisions and jumps play it through
            // this reference.
            iskrice = m_Particle.GetComponent<ParticleSystem>();
            oduzimamoJump = false;
        }


		public void stop(bool trq){
			this.m_Rigidbody.isKinematic = true;
			this.m_Rigidbody.isKinematic = false;
			if (trq == true) {
				// Positive x torque matches the forward roll that Move produces from a positive
				// moveDirection.z.
				this.m_Rigidbody.AddTorque (new Vector3 (200, 0, 0));
			}
		}

        public void Move(Vector3 moveDirection, bool jump, bool paused)
        {

            // Pitch rises with speed, for example 15 m/s gives 0.2 + 15/30 = 0.7.
            SFXSound[0].pitch = 0.2f+this.m_Rigidbody.velocity.magnitude / 30;

            if (paused == false)
            {
                jumpState = false;
                if (jump == true)
                {
                    // The ray runs 1 unit down from the centre, so the ball can jump only while it
                    // is resting on something.
                    if (Physics.Raycast(this.transform.position, -Vector3.up, k_GroundRayLength))
                        {
                            jumpState = true;
                            iskrice.Play();
                            m_Rigidbody.AddForce(Vector3.up * m_JumpPower, ForceMode.Impulse);
                            // Holding jump while grounded adds an impulse on each call, but a
                            // charge is armed only when the jump clip is not already playing.
                            if (SFXSound[2].isPlaying == false)
                            {
                                SFXSound[2].Play();
                                if (jumpsMatter == true)
                                {
                                    oduzimamoJump = true;
                                }
                            }
                        }
                }
                // The charge is taken on the first later call that applies no jump impulse.
                if (jumpState == false && oduzimamoJump == true)
                {
                    oduzimamoJump = false;
                    jumps--;
                }
                // Below Manager's lowest point the ball gets no steering or drive, so it simply
                // falls.
                if (this.transform.position.y > Manager.instanca.najnizatacka)
                {
                    if (m_UseTorque)
                    {

						// Backward input is dropped only while the ball already moves backward, so
						// the player can brake but not speed up in reverse.
						if (m_Rigidbody.velocity.z < 0 && moveDirection.z < 0) {
							moveDirection.z = 0;
						}
						// In torque mode, rolling does most of the work; with a move power of 10,
						// torque is scaled by 9 and force by 1, while the other mode uses 0.5 and
						// 10.
						this.m_Rigidbody.AddTorque (new Vector3(moveDirection.z, 0, -moveDirection.x) * m_MovePower*0.9f);
						this.m_Rigidbody.AddForce (moveDirection*m_MovePower / 10);
					} else {
						if (m_Rigidbody.velocity.z < 0 && moveDirection.z < 0) {
							moveDirection.z = 0;
						}
						this.m_Rigidbody.AddTorque (new Vector3 (moveDirection.z, 0, -moveDirection.x) * m_MovePower / 20);
						this.m_Rigidbody.AddForce (moveDirection * m_MovePower);
					}
				}
			}
		}
    }
}
