/*
 * Pushes a 2D rigidbody part along a chosen direction every frame until stopped, while damping its
 * spin. Awake starts it spinning and marks it playing. toVector stores the normalized direction
 * and restarts the push coroutine, and stopAnimation clears playing and ends all coroutines.
 * FixedUpdate damps rotation separately from the coroutine, and the gizmos show the start point,
 * the direction point and the current push direction.
 */
using UnityEngine;
using System.Collections;

public class PartAnimation : MonoBehaviour {

	Rigidbody2D rigid;

	public Rigidbody2D rigidbody
	{
		get{return rigid;}
	}

	public Transform startPosition; //сырая позиция
	public Transform directionPosition; //трансформ направления

	public float force; //сила вылетания из точки спавна

	public float dampenAngularForce; //сила уменьшения вращения

	Vector3 aimingVector //вычисление направления частей
	{
			get { return directionPosition.position-startPosition.position; }
	}

	Vector3 alignVector; //вектор на который выравнивается движение частей
	
		void Awake () 
		{
	
			rigid = GetComponent<Rigidbody2D>();

				rigid.angularVelocity = 20;
		playing = true;
		pause = false;
		
		}
		
	
	void FixedUpdate () 
	{
		// Each physics step multiplies spin by 1 - deltaTime·dampenAngularForce; 0.02 s and 5 give
		// ×0.9. If that product passes 1, the factor turns negative and flips the spin.
		if ( dampenAngularForce > 0 ) //уменьшение вращения
			rigid.angularVelocity *= (1 - Time.deltaTime * dampenAngularForce );

	}
	
	bool playing; //проигрывается ли анимация
	public void stopAnimation() //остановить анимацию
	{
		
		playing = false;
		StopAllCoroutines();
	}
	
	Coroutine coroToVector;

	/// <summary>
	/// Only the direction of target matters after normalizing; strength comes from
	/// force·6·forceMultiplier. Stopping the stored coroutine first keeps a single push loop. After
	/// stopAnimation the new loop exits at once, because only Awake sets playing back to true.
	/// </summary>
	public void toVector ( Vector3 target, float forceMultiplier=1 ) //летим к вектору
	{
		alignVector = target;

		alignVector.Normalize();
				
		this.forceMultiplier = forceMultiplier;
		if ( coroToVector != null ) StopCoroutine( coroToVector );
		coroToVector = StartCoroutine( forceToTarget() );
		
	}
	
	float forceMultiplier = 1;
	
	IEnumerator forceToTarget()
	{
		
		while (playing){

			// Only x and y act on the Rigidbody2D; with force 2 and multiplier 1.5 the push is 18
			// along the direction each frame.
			Vector3 alignVectorA = alignVector;
			alignVectorA.z =0;
			
			rigid.AddForce(  alignVectorA * (force * 6)*forceMultiplier );
			
			// This damping runs once per frame, on top of FixedUpdate's, at ten times the rate.
			if ( dampenAngularForce > 0 )
				rigid.angularVelocity *= (1 - Time.deltaTime * dampenAngularForce * 10 );
			
			yield return null;
		}
		
	}
	
	IEnumerator accelerationToTarget()
	{
		
		while (playing)
		{
			Vector3 alignVectorA = alignVector;
			alignVectorA.z =0;
			
			rigid.AddForce(  alignVectorA * (force * 6)*forceMultiplier );
			
			
			yield return null;
		}
		
	}
	
	void OnDrawGizmos()
	{
		if ( startPosition != null && directionPosition != null )
		{
		Gizmos.color = Color.green;
			Gizmos.DrawWireSphere( startPosition.position, 0.02f );
		Gizmos.color = Color.red;
			Gizmos.DrawWireSphere( directionPosition.position, 0.02f );
			Gizmos.color = Color.yellow;
			// alignVector is normalized, so the yellow line is one unit long, or has zero length
			// before toVector is first called.
			Gizmos.DrawLine( startPosition.position, startPosition.position + alignVector );
		}
	}
	
	bool pause;
	public void pauseAnimation()
	{
		pause = true;
	}
	
	public void resumeAnimation()
	{
		pause = false;
	}
}
