/*
 * Keeps a character's stamina, which works as its health, and switches the body between an
 * animated standing setup and a physics ragdoll. Punch.GiveDamage tests a sphere at the punching
 * hand and passes damage through each InputDamage it hits to that character's TakeDamage. Update
 * clamps and regenerates stamina and sets accesMoving, which CharController checks before taking
 * input. It also picks ragdoll or standing from the stamina level. Awake gathers the colliders and
 * rigidbodies and gives each collider's object an InputDamage.
 */
using UnityEngine;

using UnityEngine.Serialization;

using UnityEngine.Events;



public class CharStat : MonoBehaviour 

{

	const string m_onGround = "OnGround";

	const string m_takeDamage = "TakeDamage";



	[System.Serializable]

	public class EventChangeStamina : UnityEvent<float>

	{}



	[System.Serializable]

	public class Punch 

	{

		public AudioClip damageSound;

		public Transform damagePointLeftHand;

		public Transform damagePointRightHand;

		private Collider[] hitColliders;

		public float damageRadius = 0.5f;

		public int damageMask = 9;

		public float damageCurrent = 3;



		/// <summary>
		/// Uses the left hand when the left-punch state is set, otherwise the right hand when the
		/// right-punch state is set. A hand bone left empty in the inspector is looked up once and
		/// cached. With neither state set, the sphere is tested at the world origin.
		/// </summary>
		public void GiveDamage(CharStat myCharStat, PlayerMove playerMove, Animator anim)

		{

			Vector3 damagePos = Vector3.zero;



			if(playerMove.stateSynhronization_PunchLeft)

			{

				if(damagePointLeftHand == null)

				{

					damagePointLeftHand = anim.GetBoneTransform(HumanBodyBones.LeftHand);

				}



				damagePos = damagePointLeftHand.position;

			}

			else

			{

				if(playerMove.stateSynhronization_PunchRight)

				{

					if(damagePointRightHand == null)

					{

						damagePointRightHand = anim.GetBoneTransform(HumanBodyBones.RightHand);

					}



					damagePos = damagePointRightHand.position;

				}

			}



			TryHit(damagePos, damageRadius, damageCurrent, damageSound, myCharStat);

		}



		/// <summary>
		/// Damage and sound are applied once per collider found, not once per character. A target
		/// with two of its colliders inside the sphere takes 3 + 3 = 6 at the default
		/// damageCurrent. Colliders whose owner is the attacker are skipped.
		/// </summary>
		private void TryHit(Vector3 position, float radius, float damage, AudioClip damageSound, CharStat myCharStat)

		{

			hitColliders = Physics.OverlapSphere(position, radius);



			if(hitColliders.Length > 0)

			{

				foreach(var item in hitColliders)

				{

					InputDamage inputDamage = item.GetComponent<InputDamage>();



					if(inputDamage != null && inputDamage.GetOwner () != myCharStat)

					{

						inputDamage.DamageTranslate(damage);



						SoundPlayer.Instance.Play(damageSound);

					}	

				}

			}

		}

	}



	public Punch punch;

	public float recoveryStaminaPerSecond = 0.4f;

	public float recoveryStaminaPerSecondRagDoll = 0.4f;

	public float staminaCurrent = 10;

	public bool playerTeam;

	public Collider mainCollider;

	public Collider[] ragdollColliders;

	public Rigidbody mainRB;

	public Rigidbody[] ragdollRB;

	public bool accesMoving;

	public float staminaMax;

	public float staminaMaxForStandUp = 2;

	public float koefRecovery = 2;



	private CharUI m_charUI;

	private PlayerMove m_playerMove;

	private Animator m_anim;

	private bool zeroStamina;

	private float timeOnGround = 0;

	private GameController m_GameController;

	public bool isRagDoll;





	public void OnStartGame()

	{

		m_anim.enabled = true;

		staminaCurrent = staminaMax;

	}



	public void GiveDamage()

	{

		punch.GiveDamage(this, m_playerMove, m_anim);	

	}



	private void Awake() 

	{

		mainCollider = GetComponent<Collider>();

		// GetComponentsInChildren also returns this object's own components and, with true, those
		// on inactive children. Both arrays therefore hold mainCollider and mainRB as well as the
		// ragdoll parts.
		ragdollColliders = GetComponentsInChildren<Collider>(true);

		mainRB = GetComponent<Rigidbody>();

		ragdollRB = GetComponentsInChildren<Rigidbody>(true);

		m_anim = GetComponent<Animator>();

		m_playerMove = GetComponent<PlayerMove>();

		m_GameController = FindObjectOfType<GameController>();



		foreach(Collider item in ragdollColliders)

		{

			// Every collider's object, this one included, gets an InputDamage, so a hit on any
			// body part reaches this CharStat.
			if(item.gameObject.GetComponent<InputDamage>() == null)

			{

				item.gameObject.AddComponent<InputDamage>();

			}

		}

	}



	private void Start() 

	{

		m_charUI = PoolCharUI.instance.GetCharUI(transform);

		staminaCurrent = staminaMax;



		// Puts the body in the standing setup from the first frame.
		SetStandUp();

	}



	private void OnEnable() 

	{

		m_GameController.OnStartGame.AddListener(OnStartGame);

		// The bar given back in OnDisable may serve another character by now, so a re-enabled
		// character takes one again; before Start it has none, and Start takes it.
		if(m_charUI)

		{

			m_charUI = PoolCharUI.instance.GetCharUI(transform);

		}

	}



	private void OnDisable() 

	{

		if(m_charUI)

		{

			PoolCharUI.instance.RemoveCharUI(m_charUI);	

		}



		m_GameController.OnStartGame.RemoveListener(OnStartGame);

	}



	private void Update() 

	{

		if(m_charUI)

		{

			m_charUI.UpdateHP(staminaCurrent, staminaMax);

		}



		if(staminaCurrent < 0)

		{

			staminaCurrent = 0;

			

			zeroStamina = true;

		}



		// accesMoving ends up false exactly while zeroStamina is set. zeroStamina is cleared here
		// once stamina reaches staminaMaxForStandUp, so the test below can only be false. With the
		// default of 2, movement stays blocked after a knockdown while stamina climbs from 0 to 2.
		if(zeroStamina && staminaCurrent >= staminaMaxForStandUp)

		{

			zeroStamina = false;

		}



		if(staminaCurrent <= staminaMaxForStandUp)

		{

			if(zeroStamina)

			{

				accesMoving = staminaCurrent >= staminaMaxForStandUp;

			}

			else

			{

				accesMoving = true;

			}

		}

		else

		{

			accesMoving = true;

		}



		if(staminaCurrent <= 0)

		{

			zeroStamina = true;



			SetRagDoll();

		}

		else

		{

			// Between 0 and staminaMaxForStandUp neither branch switches state. A knocked-down
			// character at 1 stays a ragdoll, and a standing one at 1 stays standing.
			if(staminaCurrent == staminaMax || staminaCurrent >= staminaMaxForStandUp)

			{

				SetStandUp();

			}

		}



		if(staminaCurrent <= staminaMax)

		{

			if(isRagDoll)

			{

				// Recovery grows with current stamina. Example: stamina 5 with koefRecovery 2 adds
				// 0.1 per second, on top of 0.4 per second.
				float recoveryBonus = (staminaCurrent / 100) * koefRecovery;

				staminaCurrent += (recoveryBonus + recoveryStaminaPerSecondRagDoll) * Time.deltaTime;

			}

			else

			{

				// While standing, stamina regenerates only when PlayerMove reports no running,
				// grappling, punching or throwing.
				if(!m_playerMove.IsRunning() 

					&& !m_playerMove.stateSynhronization_Grappling

					&& !m_playerMove.stateSynhronization_PunchLeft

					&& !m_playerMove.stateSynhronization_PunchRight

					&& !m_playerMove.stateSynhronization_Throw)

				{

					staminaCurrent += recoveryStaminaPerSecond * Time.deltaTime;

				}

			}

		}

		else

		{

			// Regeneration can push stamina past staminaMax by one frame's increment; the next
			// Update snaps it back here.
			if(staminaCurrent != staminaMax)

			{

				staminaCurrent = staminaMax;	

			}

		}



		// The main collider follows accesMoving, so it is off while the character is blocked after
		// reaching zero stamina.
		mainCollider.enabled = accesMoving;

	}



	public void TakeDamage(float damage)

	{

		staminaCurrent -= damage;



		// Reaching zero switches to ragdoll at once instead of waiting for Update, which later
		// clamps the negative value to 0 and sets zeroStamina.
		if(staminaCurrent <= 0)

		{

			SetRagDoll();

		}

		else

		{

			m_anim.SetTrigger(m_takeDamage);	

		}

	}



	public void SetRagDoll()

	{

		// When the grappleThrow ball records this object as its grappler, it is dropped before the
		// body goes limp.
		if(m_playerMove.grappleThrow.tformBall != null 

			&& m_playerMove.grappleThrow.tformBall.GetComponent<BallStat>().grappler == gameObject)

		{

			m_playerMove.grappleThrow.Drop(gameObject);

		}



		if(mainCollider)

		{

			if(mainCollider.enabled)

			{

				mainCollider.enabled = false;

			}

		}



		if(mainRB)

		{

			if(!mainRB.isKinematic)

			{

				mainRB.isKinematic = true;

			}



			if(mainRB.useGravity)

			{

				mainRB.useGravity = false;

			}

		}



		if(m_anim.enabled)

		{

			m_anim.enabled = false;

		}



		foreach(Collider item in ragdollColliders)

		{

			if(!item.enabled)

			{

				item.enabled = true;

			}

		}



		foreach(Rigidbody item in ragdollRB)

		{

			if(item.isKinematic)

			{

				item.isKinematic = false;

			}

		}

		isRagDoll = true;

	}



	public void SetStandUp()

	{

		if(!m_anim.enabled)

		{

			m_anim.enabled = true;



			// Coming out of ragdoll, the root and main rigidbody are moved to where the hips lie,
			// so the character stands up where the body fell rather than at its old root position.
			Transform hips = m_anim.GetBoneTransform(HumanBodyBones.Hips);



			Vector3 hipsPosition = hips.position;



			transform.position = hipsPosition;

			mainRB.position = hipsPosition;

			hips.position = hipsPosition;

			hips.GetComponent<Rigidbody>().position = hipsPosition;

		}



		foreach(Collider item in ragdollColliders)

		{

			// Both arrays include the main collider and rigidbody, so they are skipped here and
			// set up separately below.
			if(item.enabled && mainCollider != item)

			{

				item.enabled = false;

			}

		}



		if(mainCollider)

		{

			if(!mainCollider.enabled)

			{

				mainCollider.enabled = true;

			}

		}



		foreach(Rigidbody item in ragdollRB)

		{

			if(!item.isKinematic && mainRB != item)

			{

				item.isKinematic = true;

			}

		}



		if(mainRB)

		{

			if(mainRB.isKinematic)

			{

				mainRB.isKinematic = false;

			}



			if(!mainRB.useGravity)

			{

				mainRB.useGravity = true;

			}

		}



		isRagDoll = false;

	}

}
