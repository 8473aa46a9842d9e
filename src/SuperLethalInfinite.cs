/*
 * Kill zone under the falling ceiling. A collider on layer 9 sends the ceiling back up, calls Die
 * on characterData and removes this component. Any other collider carrying EnemyGeneralBehaviour
 * takes deadly damage. OnTriggerEnter and OnTriggerStay run the same checks, so objects already
 * inside the zone are hit too.
 */
using UnityEngine;

[System.Serializable]
public class SuperLethalInfinite : MonoBehaviour
{
    public FallingCeilingMotor fallingCeilingMotor;
    public CharacterData characterData;

    virtual public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            fallingCeilingMotor.StopAndRecede();
            characterData.Die();
            // Removes only this component, not its object, so later trigger events for the player
            // no longer reach this code.
            Destroy(this);
        }
        else if (((EnemyGeneralBehaviour)other.gameObject.GetComponent(typeof(EnemyGeneralBehaviour))))
        {
            EnemyGeneralBehaviour enemy = ((EnemyGeneralBehaviour)other.gameObject.GetComponent(typeof(EnemyGeneralBehaviour)));
            // Passes the enemy's screen position and the direction away from the zone's centre. An
            // enemy is hit on every physics step it stays inside.
            enemy.TakeDeadlyDmg(Camera.main.WorldToScreenPoint(other.gameObject.transform.position),
                                (other.gameObject.transform.position - transform.position).normalized);
        }
    }
	
	virtual public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == 9)
        {
            fallingCeilingMotor.StopAndRecede();
            characterData.Die();
            Destroy(this);
        }
        else if (((EnemyGeneralBehaviour)other.gameObject.GetComponent(typeof(EnemyGeneralBehaviour))))
        {
            EnemyGeneralBehaviour enemy = ((EnemyGeneralBehaviour)other.gameObject.GetComponent(typeof(EnemyGeneralBehaviour)));
            enemy.TakeDeadlyDmg(Camera.main.WorldToScreenPoint(other.gameObject.transform.position),
                                (other.gameObject.transform.position - transform.position).normalized);
        }
	}

    virtual public void Main () {}
}
