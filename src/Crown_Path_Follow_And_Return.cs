/*
 * Moves this object along a path at a fixed speed while spinning it about its up axis, and raises
 * an event once it nears the path's end. When the path is edited, the travelled distance is reset
 * to the point closest to the current position, so motion carries on from there.
 */
using PathCreation;
using System;
using UnityEngine;

public class Crown_Path_Follow_And_Return : MonoBehaviour
{
    [SerializeField] private float speed = 5;
    [SerializeField] private float rotationSpeed = 90;
    [SerializeField] private PathCreator pathCreator;
    public EndOfPathInstruction endOfPathInstruction;
    private float distanceTravelled;
    private float rotationAngle;
    public event EventHandler OnEndOfPathReached;

    private void Start()
    {
        if (pathCreator != null)
        {
            pathCreator.pathUpdated += OnPathChanged;
        }
    }

    private void Update()
    {
        
        if (pathCreator != null)
        {

            rotationAngle += Time.deltaTime * rotationSpeed;
            distanceTravelled += speed * Time.deltaTime;
            // What happens past the end depends on endOfPathInstruction.
            transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
            transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
            // Adds the accumulated spin on top of the path's own orientation.
            transform.rotation = transform.rotation * Quaternion.AngleAxis(rotationAngle, Vector3.up);
            // The 0.1 margin fires just before the exact end, and Update never lowers
            // distanceTravelled, so the event fires again on every following frame.
            if (distanceTravelled >= (pathCreator.path.length - 0.1f))
            {
                OnEndOfPathReached?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    private void OnPathChanged()
    {
        distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath(transform.position);
    }

}
