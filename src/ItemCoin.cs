/*
 * Moves a coin through a chain of waypoints. Activate places it at a start point and aims it at
 * the first DataCoinMove. EnterFrame, called from outside each frame, advances a 0 to 1 lerp along
 * the current segment. Next chains the segments until the list runs out, then Hide sets state 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCoin : MonoBehaviour
{
	public int state = 0;

	public Vector3 fromPoint;
	public Vector3 toPoint;
	public float speed;
	public float lineValue = 0;
	public List<DataCoinMove> arrayPoints;


	public int index = 0;
	public DataCoinMove currentDataCoinMove;

	public void Activate( Vector3 point, params DataCoinMove[] list)
	{
		this.lineValue = 0; 
		this.state = 1;
		this.transform.position = point;
		// Negating x on every activation flips the coin's facing each time it is reused.
		this.transform.localScale = new Vector3( this.transform.localScale.x * -1, this.transform.localScale.y, this.transform.localScale.z);
		
		this.arrayPoints = new List<DataCoinMove>();
		foreach ( DataCoinMove d in list)
		{
			this.arrayPoints.Add( d);
		}
		this.index = 0;

		this.fromPoint = point;

		// The list needs at least one entry; a call with none fails on this index.
		this.currentDataCoinMove = this.arrayPoints[ this.index];
		this.toPoint = this.currentDataCoinMove.point;
		this.speed = this.currentDataCoinMove.speed;

		this.gameObject.SetActive( true);
	}


	public void Next()
	{
		this.index ++;
		if ( this.index < this.arrayPoints.Count)
		{
			this.fromPoint = this.currentDataCoinMove.point;			
			this.currentDataCoinMove = this.arrayPoints[ this.index];
			this.toPoint = this.currentDataCoinMove.point;
			this.lineValue = 0;

			this.speed = this.currentDataCoinMove.speed;
		} else {
			this.Hide();
		}
	}

	public void Hide()
	{
		this.state = 2;
		this.gameObject.SetActive( false);
	}

	public void EnterFrame()
	{
		if ( this.state == 1)
		{
			this.lineValue += this.speed * Time.deltaTime;
			// Damp is subtracted once per frame and is not scaled by deltaTime.
			this.speed -= this.currentDataCoinMove.damp;
			if ( this.lineValue >= 1)
			{
				this.lineValue = 1;				
			}
			this.transform.position = Vector3.Lerp( this.fromPoint, this.toPoint, this.lineValue);

			if ( this.lineValue == 1)
			{
				this.Next();
			}
		}
	}

}
