using UnityEngine;

/// <summary>
/// Moves the character's Rigidbody, punches and grabs or throws the ball, as CharController asks.
/// The stateSynhronization flags tell CharStat what the character is doing in this move.
/// </summary>
public class PlayerMove : MonoBehaviour
{
	const string m_punchLeft = "PunchLeft";
	const string m_punchRight = "PunchRight";

	[System.Serializable]
	public class GrappleThrow
	{
		// Found in the match when left empty.
		public Transform tformBall;
		public float grappleDistance = 1;
		public float throwSpeed = 8;

		// Frees the ball only if this grappler holds it.
		public void Drop(GameObject grappler)
		{
			BallStat ballStat = tformBall.GetComponent<BallStat>();
			if(ballStat.grappler == grappler)
			{
				ballStat.grappler = null;
				tformBall.GetComponent<Rigidbody>().isKinematic = false;
			}
		}
	}

	public GrappleThrow grappleThrow;
	public float moveSpeed = 2;
	public float crouchSpeed = 1;
	public float jumpSpeed = 4;
	public bool stateSynhronization_Grappling;
	public bool stateSynhronization_PunchLeft;
	public bool stateSynhronization_PunchRight;
	public bool stateSynhronization_Throw;

	private CharStat m_CharStat;
	private Animator m_Animator;
	private Rigidbody m_Rigidbody;
	private bool m_Running;
	private bool m_NextPunchLeft = true;

	// CharStat is added after PlayerMove, so it is taken here and not in Awake.
	private void Start()
	{
		m_CharStat = GetComponent<CharStat>();
		m_Animator = GetComponent<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();
		if(grappleThrow.tformBall == null)
		{
			grappleThrow.tformBall = FindObjectOfType<BallStat>().transform;
		}
	}

	public bool IsRunning()
	{
		return m_Running;
	}

	public void Move(Vector3 move, bool crouch, bool jump, bool punch, bool grappleThrowPressed)
	{
		m_Running = move.magnitude > 0;
		if(m_Running)
		{
			transform.forward = move.normalized;
		}
		Vector3 velocity = move * (crouch ? crouchSpeed : moveSpeed);
		// A jump leaves only from the floor.
		velocity.y = jump && !crouch && transform.position.y <= 0 ? jumpSpeed : m_Rigidbody.velocity.y;
		m_Rigidbody.velocity = velocity;

		stateSynhronization_PunchLeft = punch && m_NextPunchLeft;
		stateSynhronization_PunchRight = punch && !m_NextPunchLeft;
		if(punch)
		{
			m_NextPunchLeft = !m_NextPunchLeft;
			m_Animator.SetTrigger(stateSynhronization_PunchLeft ? m_punchLeft : m_punchRight);
			m_CharStat.GiveDamage();
		}

		BallStat ballStat = grappleThrow.tformBall.GetComponent<BallStat>();
		Rigidbody ballRB = grappleThrow.tformBall.GetComponent<Rigidbody>();
		stateSynhronization_Throw = grappleThrowPressed && ballStat.grappler == gameObject;
		if(stateSynhronization_Throw)
		{
			grappleThrow.Drop(gameObject);
			ballRB.velocity = transform.forward * grappleThrow.throwSpeed;
		}
		else if(grappleThrowPressed && ballStat.grappler == null
			&& Vector3.Distance(transform.position, grappleThrow.tformBall.position) <= grappleThrow.grappleDistance)
		{
			ballStat.grappler = gameObject;
			ballRB.isKinematic = true;
		}
		stateSynhronization_Grappling = ballStat.grappler == gameObject;
		if(stateSynhronization_Grappling)
		{
			// The held ball goes with the character's right hand.
			grappleThrow.tformBall.position = m_Animator.GetBoneTransform(HumanBodyBones.RightHand).position;
		}
	}
}
