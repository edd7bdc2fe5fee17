/*
 * Sits on each collider object of a character and passes hits from Punch.TryHit to the CharStat
 * found in its parents. GetOwner lets an attacker skip its own body.
 */
using UnityEngine;



public class InputDamage : MonoBehaviour 

{

	private CharStat ownerCharStat;



	public CharStat GetOwner()

	{

		if(!ownerCharStat)

		{

			ownerCharStat = GetComponentInParent<CharStat>();	

		}

		return ownerCharStat;

	}



	private void Awake() 

	{

		ownerCharStat = GetComponentInParent<CharStat>();

	}



	private void Start() 

	{

		CharacterJoint characterJoint = GetComponent<CharacterJoint>();



		if(characterJoint)

		{

			characterJoint.autoConfigureConnectedAnchor = false;

		}

	}



	public void DamageTranslate(float damage)

	{

		ownerCharStat.TakeDamage(damage);

	}

}
