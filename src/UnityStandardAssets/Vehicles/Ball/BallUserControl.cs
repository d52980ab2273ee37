/*
 * Runs one play session for the ball: setup, input, HUD, timer, win and loss, falls and respawns,
 * and the visible car model. StartujIgru must run first; it copies tuning and counts from Manager
 * and works out the track markers (halfway, near-end, finish) that Update compares against the
 * ball's z. Update reads input into jump and move and handles game events, and results go to
 * Manager through SendMessage. FixedUpdate hands jump and move to Ball.Move and then clears jump,
 * and it also steps recovery and pause time and sets the camera speed. pausetime, GameOverState
 * and winner are shared between the two loops, and -1 in pausetime holds the ball still until the
 * next start. OnGUI redraws the jump and life icons only when their counts change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Ball
{
    public class BallUserControl : MonoBehaviour
    {
        public GameObject autic;
        public GameObject infLivesPicture;
        public GameObject infJumpsPicture;
        public GameObject speedMtrNeedle;
        public GameObject fireworks;
        public GameObject pausebutton;
        /// <summary>
        /// Whether the stopwatch is ticking; it starts near the start line and stops on a win or a
        /// loss.
        /// </summary>
        private bool stopericaRadi;
        public Text stopericaText;
        public Text milesToGoText;
        public Text statText;
        public Text statMileage;
        public GameObject[] srca;
        public Text speedtext;

        private RectTransform needleRT;


        /// <summary>
        /// Starting at -1 forces the first OnGUI to draw the icons.
        /// </summary>
        private int prevJumps = -1;
        private int prevLifes = -1;
        /// <summary>
        /// camspd is chosen on each physics step; camprevspd holds the last value sent, so the
        /// camera is messaged only when the speed changes.
        /// </summary>
        private int camspd=6;
        private int camprevspd=6;
        /// <summary>
        /// The needle turns by the change in speed, so its angle builds up from these deltas.
        /// </summary>
        private int prevspd;

        /// <summary>
        /// Z where the ball is pinned after a loss; it is clamped to -1 or more.
        /// </summary>
        private float zPozicijaOnIzgubljeno;


        private Ball ball;                        // Reference to the ball controller.
        private Vector3 move;                     // the world-relative desired move direction, calculated from the camForward and user input.
        private Transform cam;                    // A reference to the main camera in the scenes transform
        private Vector3 camForward;               // The current forward direction of the camera
        private bool jump;                        // whether the jump button is currently pressed
        private Vector3 initialPos;
        private Quaternion initialRotation;
        /// <summary>
        /// Seconds the ball stays paused; -1 marks a hold set on a win or a loss.
        /// </summary>
        private float pausetime;
        private bool polaputazvuk;
        /// <summary>
        /// In order: z of the halfway sound, z where the end warning starts, z of the finish line,
        /// and the track length in miles used for the distance left.
        /// </summary>
        private float polaputadistanca,blizukraj,tojekraj,mtgkonstanta;
        private bool winner;
        private bool winnerCalled;
        private bool winnerRegistrujDoneCalled;
        private int lives;
        private bool paused;
        private float stoperica;
        private bool stopericaCountDown;
        /// <summary>
        /// False means lives are unlimited, which is what a count of zero selects.
        /// </summary>
        private bool livesMatter;
        private float lastposition;
		private bool GameOverState;
        private float trackCenterX;

		/// <summary>
		/// Zero selects unlimited lives and shows the infinite-lives picture.
		/// </summary>
		public void setLives(int l){
			lives = l;
			if (lives.Equals (0)) {
				livesMatter = false;
			} else {
				livesMatter = true;
			}
            infLivesPicture.SetActive(!livesMatter);
		}

		/// <summary>
		/// Zero selects unlimited jumps. A budget that Ball later counts down to zero keeps
		/// jumpsMatter true, so only this call switches to unlimited.
		/// </summary>
		public void setJumps(int j){
			ball.jumps = j;
			if (ball.jumps.Equals (0)) {
				ball.jumpsMatter = false;
			} else {
				ball.jumpsMatter = true;
			}
            infJumpsPicture.SetActive(!ball.jumpsMatter);
        }

		/// <summary>
		/// Zero makes the stopwatch count up; any other value counts down from it.
		/// </summary>
		public void setStoperica(float s){
			stoperica = s;
			if (s.Equals (0)) {
				stopericaCountDown = false;
			} else {
				stopericaCountDown = true;
			}
		}

        private void Awake()
        {
            paused=false;

            // Set up the reference.
            ball = GetComponent<Ball>();


            // Captured once, so each start reuses the scene's start point; StartujIgru overwrites
            // only x.
            initialPos = transform.position;
            initialRotation = transform.rotation;
            // get the transform of the main camera
            if (Camera.main != null)
            {
                cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Ball needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            }

            needleRT = speedMtrNeedle.GetComponent<RectTransform>();


        }


        public void StartujIgru()
        {

            // Tuning is copied from Manager on every start, so levels can differ.
            ball.m_Rigidbody.mass = Manager.instanca.d_mass;
            ball.m_Rigidbody.drag = Manager.instanca.d_drag;
            ball.m_Rigidbody.angularDrag= Manager.instanca.d_angularDrag;
            ball.m_MovePower = Manager.instanca.d_movePower;
            ball.m_UseTorque = Manager.instanca.d_useTorque;
            ball.m_MaxAngularVelocity = Manager.instanca.d_maxAngularVelocity;
            ball.m_JumpPower = Manager.instanca.d_jumpPower;

            stopericaRadi = false;
            // Ball applies the maximum angular velocity only in Start, so it has to be reapplied
            // after the copy above.
            ball.SendMessage("SetAngularVelocity");

            this.GameOverState = true;

            Manager.instanca.freeLookCamera.SendMessage("camSpeed",6);
            transform.rotation = initialRotation;

            // Starts near the track centre, for example width 20 gives 20/2 - 6 = 4, plus a random
            // offset of up to 0.8 either way.
            initialPos.x = Manager.instanca.trackWidth / 2 - 6 + UnityEngine.Random.Range(-0.8f, 0.8f);

            transform.position = initialPos;
            lastposition = transform.position.z;
            jump = false;
			// Resets the timer base, because the reward branch raises it by 300 each time that
			// branch is taken.
			Manager.instanca.inicijalnaStoperica = Manager.instanca.originalInicijalnaStoperica;
			// After a rewarded video, the run gets unlimited jumps and lives and 300 extra
			// seconds, and the flag is cleared so the bonus applies to this start only.
			if (!Admanager.Instance.reward) {
				this.setJumps (Manager.instanca.numberOfJumps);
				this.setLives (Manager.instanca.numberOfLives);
				this.setStoperica (Manager.instanca.inicijalnaStoperica);
			} else {
				this.setJumps (0);
				this.setLives (0);
				this.setStoperica (Manager.instanca.inicijalnaStoperica);
				this.ExtraTime (300);
				Manager.instanca.inicijalnaStoperica += 300;
				Admanager.Instance.reward = false;
			}
			ball.SFXSound [7].Stop ();
			ball.SFXSound [7].time = 0;
			ball.m_recover = 0;
			fireworks.SetActive (false);
			winner= false;
            winnerCalled = false;
            winnerRegistrujDoneCalled = false;

			ball.stop (true);
			polaputazvuk = false;
			// For example, length 1000 and stretch 1 place the halfway sound at z 500 plus or
			// minus 20.
			polaputadistanca = (Manager.instanca.trackLenght * Manager.instanca.trackStretch) / 2+UnityEngine.Random.Range(-20*Manager.instanca.trackStretch,20*Manager.instanca.trackStretch);

			// With the same numbers, the end warning starts at 920 and the finish is at 989.
			blizukraj = Manager.instanca.trackLenght * Manager.instanca.trackStretch - 80 * Manager.instanca.trackStretch;

			tojekraj = Manager.instanca.trackLenght * Manager.instanca.trackStretch - 11;

            Manager.instanca.pickupsContainer.GetComponent<PickupContainerManager> ().LoadAddOns (Manager.instanca.levelpackselected, Manager.instanca.levelselected);

			ball.SFXSound [0].Play ();
			// The countdown flashes at 0, 0.6, 1.1 and 1.6 seconds.
			Manager.instanca.FlashText ("3", 0f);
			Manager.instanca.FlashText ("2", 0.6f);
			Manager.instanca.FlashText ("1", 1.1f);
			Manager.instanca.FlashText ("GO", 1.6f);
			ball.SFXSound [4].Play ();
			// The ball stays paused for the length of clip 4, so it cannot move during the
			// countdown.
			pausetime = ball.SFXSound [4].clip.length;

			this.GameOverState = false;


            ball.SFXSound[5].Play();




			statText.color = Manager.instanca.bojatekstaT;
			milesToGoText.color =  Manager.instanca.bojatekstaG;
			statMileage.color = Manager.instanca.bojatekstaM;
            statText.text = Manager.instanca.levelPackTileText.text + " Level " + Manager.instanca.GetLevelSelected() + ". " + Manager.instanca.levelName + "\nBest time: " + Manager.instanca.bestTime;
			// Converts metres to miles and takes off 7 m (7 × 0.000621371); for example, 1000 m
			// gives 0.6214 - 0.0043 ≈ 0.6170 miles.
			mtgkonstanta = Manager.instanca.trackLenght * Manager.instanca.trackStretch*0.000621371f-0.004349597f;

			trackCenterX = Manager.instanca.trackWidth / 2 - 6f;
        }


        /// <summary>
        /// Respawns the ball after a fall: 12 units up, 30 × stretch units back, with a 0.3 s pause
        /// and a recovery period during which ColliderTrack is active.
        /// </summary>
        public void RecoverFromLost()
        {
				jump = false;
            ball.m_recover = ball.RecoveryTime;
            pausetime = 0.3f;
            ball.stop(true);

            Manager.instanca.ColliderTrack.SetActive(true);
            Manager.instanca.freeLookCamera.SendMessage("camSpeed", 6f);
			Vector3 temp = new Vector3 (Manager.instanca.trackWidth / 2 - 6 + UnityEngine.Random.Range (-0.6f, 0.6f), 12, transform.position.z - ((60 * Manager.instanca.trackStretch) / 2));

			if (transform.position.z >= tojekraj) {
				// A fall past the finish line respawns 60 × stretch before it, for example at 989
				// - 60 = 929.
				temp.z = tojekraj - (120 * Manager.instanca.trackStretch) / (2);
			}
			// A respawn point behind the track start moves back to the original start z.
			if (temp.z < 0f) {
				temp.z = initialPos.z;
			}

			transform.position =temp;
            
			lastposition = transform.position.z;
        }

        /// <summary>
        /// Each icon array is used as ten slots; the icons are rebuilt only when a count differs
        /// from its last drawn value.
        /// </summary>
        void OnGUI()
        
        {
            if (this.prevJumps != this.ball.jumps)
            {
                for (int x = 0; x < 10; x++)
                {
                    this.ball.skok[x].SetActive(false);
                    if (this.ball.jumpsMatter)
                    {
                        // Jump icons fill from slot 0 up, one for each jump left.
                        if (x < this.ball.jumps)
                        {
                            this.ball.skok[x].SetActive(true);
                            this.ball.skok[x].GetComponent<Animator>().SetTrigger("off");
                            this.ball.skok[x].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        }
                    }
                }
                // When the count grew, the newest icon plays its gain animation; for example,
                // going from 3 to 4 triggers slot 3.
                if ((this.ball.jumpsMatter)&&(this.ball.jumps>prevJumps))
                {
                    this.ball.skok[this.ball.jumps-1].GetComponent<Animator>().SetTrigger("life");
                }
                this.prevJumps = this.ball.jumps;


            }

            if (this.prevLifes != this.lives)
            {
                for (int x = 0; x < 10; x++)
                {
                    this.srca[x].SetActive(false);
                    if (livesMatter == true)
                    {
                        // Heart icons fill from the high end of the array down.
                        if (x > 10 - this.lives)
                        {
                            this.srca[x].SetActive(true);
                            this.srca[x].GetComponent<Animator>().SetTrigger("off");
                            this.srca[x].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        }
                    }
                }

                // When lives rose, the icon at 11 - lives gets the gain animation; ExtraLife caps
                // lives at 10, so the index stays at 1 or more.
                if ((livesMatter == true) && (this.lives > this.prevLifes) && (this.lives > 1))
                {
                    this.srca[11-this.lives].GetComponent<Animator>().SetTrigger("life");
                }

                this.prevLifes = this.lives;
            }
        }


        private void Update()
        {

            // Converts m/s to mph; the needle turns 0.75 degrees for each mph gained or lost.
            int spd = (int)(this.ball.m_Rigidbody.velocity.magnitude*2.237);
            needleRT.transform.Rotate(Vector3.forward * ((spd - this.prevspd)*0.75f));
            this.prevspd = spd;

            stopericaText.text = string.Format("{0:00.00}", stoperica);
            // Miles of track left, measured from the ball's current z.
            double mtg = mtgkonstanta - transform.position.z * 0.000621371f;
            milesToGoText.text ="To go: " + String.Format("{0:0.00}",mtg);
            statMileage.text = "Mileage: " + String.Format("{0:0.00}", Manager.instanca.playerData.mileage);

            if (!stopericaRadi)
            {
                if (!GameOverState)
				{
                    // The stopwatch starts only while the ball is between z 11 and z 18, so it
                    // begins just past the start line.
                    if (ball.transform.position.z>11f)
                    {
                        if (ball.transform.position.z<18f)
                        {
                            stopericaRadi = true;
                        }
                    }
				}
            }

			if (!polaputazvuk) {
				// The halfway sound plays once, and if clip 5 is still playing, the check waits
				// for a later frame.
				if (ball.transform.position.z > polaputadistanca && ball.SFXSound [5].isPlaying == false) {
					ball.SFXSound [5].Play ();
					polaputazvuk = true;
				}
			}

			// Past the near-end marker, clip 5 starts again each time it stops, until the game
			// ends.
			if (ball.transform.position.z > blizukraj && GameOverState==false && ball.SFXSound [5].isPlaying == false) {
				ball.SFXSound [5].Play ();
			}

			if (!winner) {
				float h = CrossPlatformInputManager.GetAxis ("Horizontal");
				float v = CrossPlatformInputManager.GetAxis ("Vertical");
				// With no vertical input the ball drives forward at full strength.
				if (v == 0) {
					v = 1f;
				}
				// Jump input is ignored until the ball reaches z 6.
				if (ball.transform.position.z >= 6) {
					bool j = CrossPlatformInputManager.GetButton ("Jump");
					bool jd = CrossPlatformInputManager.GetButtonDown ("Jump");
					if (ball.jumpsMatter == false) {
						jump = j;
					} else if (ball.jumps > 0) {
						jump = j;
					} else if (ball.jumpsMatter == true && jd == true) {
                        if (Physics.Raycast(this.transform.position, -Vector3.up, 1f))
                        {
                            ball.SFXSound[8].Play();
                        }
                    }
                }




                // calculate move direction to pass to ball
                camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
				move = (v*camForward + h*cam.right).normalized;




                // RecoverFromLost and the win branch reset lastposition after moving the ball, so
                // teleports are not counted as mileage.
                Manager.instanca.playerData.mileage += Mathf.Abs(this.transform.position.z - lastposition) * 0.000621371f;

                lastposition = this.transform.position.z;

                if (this.GameOverState != true)
                {
                    // A win needs the ball past the finish line and still above y -2 while the
                    // game is running.
                    if (this.transform.position.z > tojekraj)
                    {
                        if (this.transform.position.y > -2)
                        {
                            winner = true;
                            ball.SFXSound[7].Stop();
                            ball.SFXSound[7].time = 0;
                            stopericaRadi = false;
                            ball.stop(false);
                            // The -1 hold keeps the ball out of Move's control while the upward
                            // impulse below sends it into the air.
                            pausetime = -1;
                            Manager.instanca.freeLookCamera.SendMessage("camSpeed",6);
                            this.transform.position = new Vector3(Manager.instanca.trackWidth / 2 - 6, 3f, this.transform.position.z);
                            lastposition = this.transform.position.z;
                            Manager.instanca.FlashText("Winner", 0f);
                            Manager.instanca.inGameMusic.volume = 0.3f;
                            ball.SFXSound[6].Play();
                            ball.m_Rigidbody.AddForce(Vector3.up * ball.m_JumpPower * 20f, ForceMode.Impulse);
                            if (fireworks != null)
                            {
                                fireworks.SetActive(true);
                            }
                            if (pausebutton != null)
                            {
                                pausebutton.SetActive(false);
                            }
                        }
                    }
                }
                // A countdown that reaches zero ends the game and pins the ball at its current z.
                if ((stopericaCountDown == true && stoperica <= 0) && GameOverState == false)
                {
                    Manager.instanca.freeLookCamera.SendMessage("camSpeed", 6);
                    stoperica = 0;
                    ball.SFXSound[7].Stop();
                    ball.SFXSound[7].time = 0;
                    stopericaRadi = false;
                    GameOverState = true;
                    ball.SFXSound[5].Stop();
                    ball.stop(false);
                    this.transform.position = new Vector3(Manager.instanca.trackWidth / 2 - 6f, 3f, this.transform.position.z);
                    pausetime = -1f;
                    Manager.instanca.SendMessage("onIzgubljeno","Time's up. Level is lost. Please try again.");
                    zPozicijaOnIzgubljeno = this.transform.position.z;
                    if (zPozicijaOnIzgubljeno < -1)
                    {
                        zPozicijaOnIzgubljeno = -1;
                    }
                    ball.m_Rigidbody.AddForce(Vector3.up * ball.m_JumpPower * 8f, ForceMode.Impulse);
                }

                // For example, if the lowest point is 0, the fall sound starts below -2 (unless a
                // menu is open or the clip has already started) and a life is lost below -4.
                if (transform.position.y < Manager.instanca.najnizatacka - 2)
                {
                    if (!Manager.instanca.pausemenuPanel.activeSelf && !Manager.instanca.optionsMenu.activeSelf && ball.SFXSound[3].time == 0)
                    {
                        ball.SFXSound[3].Play();
                    }
                    if (transform.position.y < Manager.instanca.najnizatacka - 4)
                    {

                        if (livesMatter == true)
                        {
                            lives--;
                            if (lives.Equals(0))
                            {
                                Manager.instanca.freeLookCamera.SendMessage("camSpeed", 6);
                                ball.SFXSound[7].Stop();
                                ball.SFXSound[7].time = 0;
                                stopericaRadi = false;
                                GameOverState = true;
                                ball.SFXSound[5].Stop();
                                ball.stop(false);
                                this.transform.position = new Vector3(Manager.instanca.trackWidth / 2 - 6, 3f, this.transform.position.z);
                                pausetime = -1;
                                Manager.instanca.SendMessage("onIzgubljeno", "You lost your last life. Please try again.");
                                zPozicijaOnIzgubljeno = this.transform.position.z;
                                if (zPozicijaOnIzgubljeno < -1)
                                {
                                    zPozicijaOnIzgubljeno = -1;
                                }
                                ball.m_Rigidbody.AddForce(Vector3.up * ball.m_JumpPower * 8f, ForceMode.Impulse);
                            }
                            else
                            {
                                RecoverFromLost();
                            }

                        }
                        else
                        {
                            RecoverFromLost();
                        }
                    }
                }

                
            }
            else
            {
                if (!winnerRegistrujDoneCalled)
                {
                    // Runs once per win: the remaining time is stored and Manager is told to
                    // record the result.
                    Manager.instanca.stopericaizigre = stoperica;
                    winnerRegistrujDoneCalled = true;
                Manager.instanca.SendMessage("onPobedaRegistrujDone");
                }
                // The threshold in seconds is the sound array's length divided by 3 in integer
                // math, for example 9 entries gives 3 s.
                if (!winnerCalled && ball.SFXSound[6].time > (ball.SFXSound.Length / 3))
                {
                    winnerCalled = true;
                    Manager.instanca.SendMessage("onPobeda");
                }
                if (ball.SFXSound[6].isPlaying == false)
                {
                    // The victory clip repeats after a random delay of 2, 3 or 4 seconds, since
                    // the integer range excludes its upper bound.
                    ball.SFXSound[6].PlayDelayed(UnityEngine.Random.Range(2, 5));
                }
                // Two slanted rays 0.8 long check for ground, so after a win the ball keeps
                // bouncing each time it lands.
                if (Physics.Raycast(ball.m_Rigidbody.transform.position, new Vector3(0.2f, -1, 0), 0.8f)== true || Physics.Raycast(ball.m_Rigidbody.transform.position, new Vector3(-0.2f, -1, 0), 0.8f))
                {
                    ball.m_Rigidbody.AddForce(Vector3.up * ball.m_JumpPower * 4, ForceMode.Impulse);
                }
            }


            if (stopericaRadi)
            {
                if (stopericaCountDown == true)
                {
                    stoperica -= Time.deltaTime;
                    // The warning clip starts at an offset so that it ends with the timer; for
                    // example, 8.2 s left starts the clip at 2.5 s. The time check makes it start
                    // only once until ExtraTime rewinds it.
                    if (stoperica <= 10.7f)
                    {

                        if(ball.SFXSound[7].time == 0)
                        {
                            ball.SFXSound[7].time = 10.7f - stoperica;
                            ball.SFXSound[7].Play();
                        }

                    }
                }
                else
                {
                    stoperica += Time.deltaTime;
                }
            }

        }

		public void ExtraTime(float time)
		{
			this.stoperica += time;
			// Rewinds the warning clip so it restarts at the right offset if the timer drops below
			// 10.7 s again.
			ball.SFXSound [7].Stop ();
			ball.SFXSound [7].time = 0;
		}

		public void ExtraLife(){
			// Capped at 10 to match the ten icon slots; ExtraJump applies the same cap.
			if (lives < 10) {
				lives++;
			}
		}
		public void ExtraJump(){
			if (ball.jumps < 10) {
				ball.jumps++;
			}
		}

		/// <summary>
		/// The car model follows the ball, faces along its velocity, and in packs 3 and 7 leans by
		/// its distance from the track centre, for example 2 units × 2.2 = 4.4 degrees.
		/// </summary>
		void FixedUpdate(){
			autic.transform.position = transform.position;
			if (!winner) {
				if (ball.m_Rigidbody.velocity != Vector3.zero) {
					autic.transform.rotation = Quaternion.LookRotation (ball.m_Rigidbody.velocity);
				}
				if (Manager.instanca.levelpackselected == 3) {
					autic.transform.Rotate (0, 0, (autic.transform.position.x - trackCenterX) * 2.2f);
				}
				if (Manager.instanca.levelpackselected == 7) {
					autic.transform.Rotate (0, 0, (autic.transform.position.x - trackCenterX) * 1.5f);
				}
			} else {
				autic.transform.rotation = Quaternion.identity;
			}
			// After a loss the ball is pinned at zPozicijaOnIzgubljeno and kept at a height of at
			// least 0.5.
			if (GameOverState) {
				Vector3 temp = transform.position;
				if (temp.y < 0.5f) {
					temp.y = 0.5f;
				}
				temp.z = zPozicijaOnIzgubljeno;
				transform.position = temp;
				autic.transform.rotation = Quaternion.identity;
			}

            //  recovery time ako nema recovery =-99999f
            
            
            if (ball.m_recover!=-99999)
            {
                // The recovery time runs down; when it ends, ColliderTrack is switched off and the
                // -99999 value stops further checks.
                if (ball.m_recover > 0)
                {
                    ball.m_recover -= Time.deltaTime;
                    ball.m_blink--;
                    if (ball.m_blink==0)
                    {
                        ball.m_blink = ball.BlinkRate;
                    }
                }
                else
                {
                    ball.m_recover = -99999;
                    Manager.instanca.ColliderTrack.SetActive(false);
                }

            }
        

            // The camera uses speed 6 while paused or after the game ends, and 35 during play.
            paused = pausetime > 0;
			if (paused == true) {
				pausetime -= Time.deltaTime;
                camspd = 6;
			} else if ((GameOverState == false) && (winner == false))
            {
                camspd = 35;
            }
                else
                {
                    camspd = 6;
                }
            if (camspd != camprevspd)
            {
                Manager.instanca.freeLookCamera.SendMessage("camSpeed", camspd);
                camprevspd = camspd;
            }
			// The -1 hold is not above zero, so the line above reads it as not paused; this forces
			// the pause back on.
			if (pausetime == -1)
				paused = true;
			ball.m_Particle.transform.position = ball.transform.position;

			// Below y -10 Move is no longer called.
			if (ball.transform.position.y > -10) {
				ball.Move (move, jump, paused);
            }
			// Clearing jump makes one Update press reach only the first physics step that follows
			// it.
			jump = false;
		}
    }
}
