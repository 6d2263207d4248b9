/*
 * Each physics step moves the player up by speed, sets x to xPos and rolls the player about the x
 * axis.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    public float speed { get; set; }
    public float xPos { get; set; }

    public float angularVel //radians per second
    {
        get
        {
            // Treats scale y as a diameter, so a speed of 3.5 with scale 1 spins at 7.
            return 2 * speed / transform.localScale.y;
        }
    }

    
    void FixedUpdate ()
    {
        var pos = transform.position;
        pos.y += speed * Time.fixedDeltaTime;
        pos.x = xPos;
        
        transform.Rotate(Vector3.right, angularVel*Time.fixedDeltaTime * Mathf.Rad2Deg);
        
        transform.position = pos;
	}
}
