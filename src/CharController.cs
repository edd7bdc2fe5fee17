/*
 * Feeds player input into the sibling PlayerMove component. Update latches the jump, punch and
 * grapple-throw presses. FixedUpdate then builds a camera-relative move vector from the axes and
 * the C key, passes it to PlayerMove.Move with the latched flags, and clears them. While the
 * GameController stage is not GAME or CharStat.accesMoving is false, input is ignored and Move
 * gets a zero vector with every flag false.
 */
using UnityEngine;



[RequireComponent(typeof (PlayerMove))]

public class CharController : MonoBehaviour

{

	// Имена осей для передвижения.

	const string m_jump = "Jump";

	const string m_fire1 = "Fire1";

	const string m_fire2 = "Fire2";

	const string m_horizontal = "Horizontal";

	const string m_vertical = "Vertical";



    private PlayerMove m_playerMove;

    private Transform m_Cam;

    private Vector3 m_CamForward;

    private Vector3 m_Move;

    private bool m_Jump;

	private GameController m_gameController;

	private CharStat m_charStat;

	private bool m_punch;

	private bool m_grappleThrow;



	private void Awake() 

	{

		m_playerMove = GetComponent<PlayerMove>();

		m_gameController = FindObjectOfType<GameController>();

		m_charStat = GetComponent<CharStat>();

	}



	private void Start ()

    {

        if (Camera.main != null)

        {

            m_Cam = Camera.main.transform;



			m_Cam.gameObject.SendMessageUpwards("SetTarget", GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips));

        }

        else

        {

            Debug.LogWarning(

                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);

        }

    }


#region Input
    private void Update()

    {

		if(m_gameController.gameStage != GameController.STAGE.GAME || !m_charStat.accesMoving)

		{

			return;

		}



		// GetButtonDown is true only in the rendered frame of the press, and that frame may have
		// no physics step, so the flag stays set until FixedUpdate passes it on and resets it.
		if (!m_Jump)

        {

			m_Jump = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(m_jump);

        }

		if (!m_punch)

		{

			m_punch = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(m_fire1);

		}

		if(!m_grappleThrow)

		{

			m_grappleThrow = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(m_fire2);

		}

    }
#endregion



    private void FixedUpdate()

    {

		if(m_gameController.gameStage != GameController.STAGE.GAME || !m_charStat.accesMoving)

		{

			m_playerMove.Move(Vector3.zero, false, false, false, false);

			// Returning here skips the resets below, so a flag latched before movement was blocked
			// is delivered once input is allowed again.
			return;

		}



		float h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(m_horizontal);

		float v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(m_vertical);

		bool crouch = Input.GetKey(KeyCode.C);



		if (m_Cam != null)

        {

            // calculate camera relative direction to move:

            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;

            // Flattening the forward vector keeps camera pitch out of movement. A forward of (0,
            // -0.5, 0.87) becomes (0, 0, 0.87) and, normalized, (0, 0, 1), so full forward input
            // still gives a unit step.
            m_Move = v*m_CamForward + h*m_Cam.right;

        }

        else

        {

            // we use world-relative directions in the case of no main camera

            m_Move = v*Vector3.forward + h*Vector3.right;

        }



		m_playerMove.Move(m_Move, crouch, m_Jump, m_punch, m_grappleThrow);

		m_Jump = false;

		m_punch = false;

		m_grappleThrow = false;

    }
}
