/*
 * Moves its object along a path of points that the waypoint system finds in Zone. A MoveToTarget
 * overload picks the speed model, and StartPath asks for the path and receives it through the
 * task's storeRef callback. Update eases the rotation toward a target and spends each frame's
 * distance along the path points. Arrival stops the move, turns the object to the requested
 * direction and, if asked, removes the character from the scene.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

/// <summary>
/// Walks its object along a path the waypoint system finds in its zone, at the speed of the
/// current ICharacterMovement, turned by the forward or backward direction. A character set to be
/// deleted after the move leaves the scene at the end.
/// </summary>
public class MovementController : MonoBehaviour
{
    /// <summary>
    /// A point counts as reached within this distance, and no turn is aimed at a closer point.
    /// </summary>
    private const float ArrivalDistance = 0.05f;
    private const float FastSpeedMultiplier = 2f;
    private const float RotationSpeed = 10f;

    public WaypointsZone Zone;
    public bool BackwardMovingOn;

    public bool IsMoving { get; private set; }
    public bool IsDeleteAfterMove { get; private set; }

    private readonly ICharacterMovementDirection _forward = new ForwardMovementDirection();
    private readonly ICharacterMovementDirection _backward = new BackwardMovementDirection();
    private ICharacterMovement _movement = new ConstantSpeedCharacterMovement(0f);
    private List<IPathPoint> _path = new List<IPathPoint>();
    /// <summary>
    /// The direction to face on arrival; -1 keeps the current facing.
    /// </summary>
    private int _directionAfter = -1;
    private float _speedMultiplier = 1f;
    /// <summary>
    /// No rotation is eased until a direction or a movement delta sets this.
    /// </summary>
    private Quaternion? _targetRotation;

    public void MoveToTarget(PathFindingTask task, float speed, int directionToLookAfter, bool deleteAfter = false)
    {
        _movement = new ConstantSpeedCharacterMovement(speed);
        StartPath(task, directionToLookAfter, deleteAfter);
    }

    public void MoveToTarget(Vector3 target, float speed, int directionToLookAfter, bool deleteAfter)
    {
        MoveToTarget(new PathFindingTask { endPosition = target }, speed, directionToLookAfter, deleteAfter);
    }

    /// <summary>
    /// The speed changes from speed to slowDownSpeed on the way to the target.
    /// </summary>
    public void MoveToTarget(Vector3 target, float speed, float slowDownSpeed, int directionToLookAfter, bool deleteAfter)
    {
        // The slow-down model is given this transform and the target, so its speed follows the
        // remaining distance.
        _movement = new SlowDownCharacterMovement(speed, slowDownSpeed, transform, target);
        StartPath(new PathFindingTask { endPosition = target }, directionToLookAfter, deleteAfter);
    }

    private void StartPath(PathFindingTask task, int directionToLookAfter, bool deleteAfter)
    {
        _directionAfter = directionToLookAfter;
        IsDeleteAfterMove = deleteAfter;
        task.startPosition = transform.position;
        // IsMoving becomes true only for a non-empty path; until storeRef runs, any earlier path
        // stays in use.
        task.storeRef = path =>
        {
            _path = path;
            IsMoving = _path.Count > 0;
        };
        GameController.Instance.WayPoints.WaypointSystem.FindPath(Zone, task);
    }

    private void Update()
    {
        if (_targetRotation.HasValue)
        {
            // Rotation eases even while the object is standing still, so a direction set on
            // arrival still turns it.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, _targetRotation.Value, RotationSpeed * Time.deltaTime);
        }
        if (!IsMoving)
            return;

        // One frame's travel can pass several points: at speed 2 and a frame of 0.5 s the step is
        // 1, and a point 0.4 away is reached with 0.6 left over for the next point.
        float step = GetCurrentSpeed() * Time.deltaTime;
        while (_path.Count > 0 && step > 0f)
        {
            Vector3 delta = _path[0].Position - transform.position;
            // A point already within arrival distance does not change the facing, which avoids
            // turning toward a near-zero vector.
            if (delta.magnitude > ArrivalDistance)
            {
                _targetRotation = (BackwardMovingOn ? _backward : _forward).GetLookRotation(transform, delta);
            }
            transform.position = Vector3.MoveTowards(transform.position, _path[0].Position, step);
            // The full distance to the point is subtracted, so the step can go below zero and end
            // the loop.
            step -= delta.magnitude;
            if ((transform.position - _path[0].Position).magnitude <= ArrivalDistance)
                _path.RemoveAt(0);
        }
        // OnArrived calls Stop, so it runs only once for each path.
        if (_path.Count == 0)
            OnArrived();
    }

    private void OnArrived()
    {
        Stop();
        SetDirection(_directionAfter);
        if (IsDeleteAfterMove)
        {
            // Only an object with a BaseCharacter is removed, by its characterName.
            var character = GetComponent<BaseCharacter>();
            if (character != null)
                GameController.Instance.Characters.RemoveCharacterFromScene(character.characterName);
        }
    }

    public void Stop()
    {
        IsMoving = false;
        // Clearing the path keeps a later Update from moving the object further.
        _path.Clear();
    }

    public void ResetMovement()
    {
        Stop();
        IsDeleteAfterMove = false;
        BackwardMovingOn = false;
    }

    public void DoNotDeleteAfter()
    {
        IsDeleteAfterMove = false;
    }

    /// <summary>
    /// Direction n turns the object to n * 45 degrees around the vertical axis; a negative one
    /// keeps its facing.
    /// </summary>
    public void SetDirection(int direction)
    {
        // For example, 2 gives 90 degrees; the turn is eased in Update.
        if (direction >= 0)
            _targetRotation = Quaternion.Euler(0f, direction * 45f, 0f);
    }

    public void SetDirectionImmediately(int direction)
    {
        SetDirection(direction);
        // A negative direction leaves any pending rotation, which is then applied at once.
        if (_targetRotation.HasValue)
            transform.localRotation = _targetRotation.Value;
    }

    public void ChangeSpeed(bool fast)
    {
        // Fast doubles the speed model's current speed.
        _speedMultiplier = fast ? FastSpeedMultiplier : 1f;
    }

    public float GetCurrentSpeed()
    {
        // Reports 0 when the object is not moving, whatever the movement model says.
        return IsMoving ? _movement.GetCurrentSpeed() * _speedMultiplier : 0f;
    }

    public void SetCurrentSpeed(float speed)
    {
        // Replaces any slow-down model with a constant speed.
        _movement = new ConstantSpeedCharacterMovement(speed);
    }

    public ICharacterMovement GetCharacterMovement()
    {
        return _movement;
    }

    public void SetCharacterMovement(ICharacterMovement movement)
    {
        _movement = movement;
    }
}
