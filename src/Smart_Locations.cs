/*
 * Gives other code reference points around a character: named body transforms, evenly spaced
 * directions around it and guesses of where it will be shortly. Awake sizes the arrays from
 * Inspector values and fills the body lookup. Update then recomputes every direction from the
 * current facing and predicts positions one second, half a second and a quarter second ahead from
 * the Rigidbody velocity.
 */
using System.Collections.Generic;
using UnityEngine;

public class Smart_Locations : MonoBehaviour
{ 
    public enum BodyLocations
    {
        InFront,
        Back,
        Head,
        Chest,
        RightHand,
        LeftHand,
        Weapon,
        LeftFoot,
        RightFoot
    }
    //attack Positions
    public List<BodyLocationsStruct> BodyLocationsList;
    public Dictionary<BodyLocations, Transform> bodyLocations;

    [SerializeField] private bool ShowGizmos;
    [Min(4)]
    [SerializeField] private int numerOfDirecitons;
    private float deltaAngle;
    public AttackPosition[] attackPositions; 
    
    //occupation codes
    private int occupation;

    //positions
    private Vector3[] playerFuturePosition;

    //ArrayPositionCodes
    //For future position
    private const int FAR = 0;
    private const int MEDIUM = 1;
    private const int CLOSE = 2;

    private Rigidbody body;

 

    private void Awake()
    {
        //initalize playerFuturePosition
        playerFuturePosition = new Vector3[3];

        //initalize AttackPositions
        attackPositions = new AttackPosition[numerOfDirecitons];
        // Float division, so counts that do not divide 360 still space the directions evenly.
        deltaAngle = 360f / numerOfDirecitons;
        // Fetched without a check, so Update needs a Rigidbody on this object.
        body = GetComponent<Rigidbody>();

        //initialize BodyLocations
        bodyLocations = new Dictionary<BodyLocations, Transform>();
        foreach( BodyLocationsStruct bodyLocationsStruct in BodyLocationsList)
        {
            // A repeated key in BodyLocationsList makes Dictionary.Add throw.
            bodyLocations.Add(bodyLocationsStruct.originKey, bodyLocationsStruct.transform);
        }
    }

    public Vector3 GetFuturePosition(float distance)
    {

        // For example, a distance of 7 falls to MEDIUM and returns the position plus half the
        // velocity.
        if(distance < 5)
        {
            return playerFuturePosition[CLOSE];
        }
        else if(distance < 10)
        {

            return playerFuturePosition[MEDIUM];
        }
        else
        {
            return playerFuturePosition[FAR];
        }
    }


    public Vector3 getPlayerPointingDirection(Vector3 target)
    {
        return (target - transform.position).normalized;
    }


    public Vector3 getDirectionBack()
    {
        // Index i points at i times deltaAngle from forward. With 8 directions the back is index 4
        // at 180 degrees, and with 6 it is index 3, also 180.
        return attackPositions[numerOfDirecitons / 2].direction;
    }
    public Vector3 getDirectionFront() 
    { 
        return attackPositions[0].direction;
    }

    public Vector3 getDirectionRight()
    {
        // With 8 directions this is index 2 at 90 degrees; with 6 it is index 1 at 60 degrees,
        // since integer division rounds down.
        return attackPositions[numerOfDirecitons / 4].direction;
    }

    public Vector3 getDirectionLeft()
    {
        // With 8 directions this is index 6 at 270 degrees; with 6 it is index 4 at 240 degrees.
        return attackPositions[3 * numerOfDirecitons / 4].direction;
    }

    private void Update()
    {
        //update directions
        float angle = 0;
        for(int i = 0; i < attackPositions.Length; i++)
        {
            //get the normal forward direction
            Vector3 directionNormal = transform.forward;

            //rotate the directionNormal by angle
            directionNormal = Quaternion.Euler(0, angle, 0) * directionNormal;

            //set attackPosition to this position
            attackPositions[i].direction = directionNormal;

            //increment angle
            angle += deltaAngle;
        }

        //update futurePlayerPositions
        playerFuturePosition[FAR] = transform.position + body.velocity;
        // Velocity times a time span gives a straight-line guess that ignores acceleration.
        playerFuturePosition[MEDIUM] = transform.position + body.velocity*0.5f;
        playerFuturePosition[CLOSE] = transform.position + body.velocity*.25f;
    }


}
