/*
 * Walks an object through a list of waypoints on the ground plane while the AI runs. It turns
 * smoothly toward each point and feeds the current speed to an optional Animator. Reaching a
 * waypoint within 0.15 removes it, and a pause time on that waypoint freezes the object until the
 * time passes. After the last waypoint the animal is removed.
 */
using System.Collections.Generic;

using UnityEngine;

public class WaypointsMovementAI : BaseAnimalAI
{
    public float speed;

    const float ROTATION_SPEED = 3f;

    string animParName = "forward"; 

    Transform _transform;
    Quaternion _newRotation;

    Animator _animator;

    /// <summary>
    /// Angle, in degrees, below which turning counts as done.
    /// </summary>
    float _delta = 0.005f;
    float _deltarotationSpeed = 1f;
    /// <summary>
    /// Starts at 1, not at speed; calling SetCurrentSpeed() with no argument switches to the
    /// inspector value.
    /// </summary>
    float _currentSpeed = 1f;

    bool _isRotate,
        _isMoving,
        _isPaused,
        _canAnim;
    float _pauseEndTime;

    List<WayPoint> _waypoints = new List<WayPoint>();

    void Start()
    {
        _transform = GetComponent<Transform>();
        _animator = GetComponent<Animator>();

        _canAnim = _animator != null;
    }

    public void SetWaypointsToMove(List<WayPoint> path)
    {
        // A null path is ignored, and the current route is kept.
        if (path == null)
        {
            return;
        }

        _waypoints.Clear();
        _waypoints.AddRange(path);

        if (_waypoints.Count > 0)
        {
            _isMoving = true;
        }
    }


    public void SetCurrentSpeed(float speed)
    {
        _currentSpeed = speed;
    }

    public void SetCurrentSpeed()
    {
        _currentSpeed = this.speed;
    }

    void Update()
    {
        // A paused object falls to the else branch even while the AI is running, so motion waits
        // there until the pause ends.
        if (isAIRunning && !_isPaused)
        {
            if (_isRotate)
            {
                // Moves a fixed fraction of the remaining angle each frame; at 60 fps, 3 × 1 ×
                // 0.0167 ≈ 5%, which eases out as the object nears the target rotation.
                _transform.rotation = Quaternion.Lerp(_transform.rotation, _newRotation, ROTATION_SPEED * _deltarotationSpeed * Time.deltaTime);
                float angle = Quaternion.Angle(transform.rotation, _newRotation);

                if (angle <= _delta)
                {
                    _isRotate = false;
                }
            }

            if (_isMoving)
            {
                if (_canAnim)
                {
                    _animator.SetFloat(animParName, _currentSpeed);
                }

                Vector3 target = _waypoints[0].wayPoint;
                Vector3 direct = target - _transform.position;

                // Flattening the direction keeps the look rotation level, whatever the waypoint's
                // height.
                direct.y = 0;

                Quaternion newRot = Quaternion.LookRotation(direct);
                _newRotation = newRot;
                _isRotate = true;

                // MoveTowards never overshoots the target, so arrival is reached exactly.
                _transform.position = Vector3.MoveTowards(_transform.position, target, _currentSpeed * Time.deltaTime);


                if (Vector3.Distance(_transform.position, target) < 0.15f)
                {
                    // The pause is read before the waypoint is removed, so it comes from the point
                    // just reached.
                    if (_waypoints[0].pauseTime > 0)
                    {
                        _isPaused = true;
                        _pauseEndTime = Time.time + _waypoints[0].pauseTime;
                    }

                    _waypoints.RemoveAt(0);

                    if (_waypoints.Count < 1)
                    {
                        _isMoving = false;
                        RemoveAnimal();
                    }
                }
                // Doubles turning speed while more than 1 unit away; for example, 3 units gives 2
                // and 0.5 gives 1.
                _deltarotationSpeed = Vector3.Distance(_transform.position, target) > 1 ? 2 : 1;
            }

        }
        else if (_isPaused)
        {
            if (_canAnim)
            {
                _animator.SetFloat(animParName, 0);
            }
            // During a pause the rotation snaps to identity every frame, facing world forward.
            _transform.rotation = Quaternion.identity;
            // Resumes once Time.time passes the end; a 2-second pause at time 10 ends after 12.
            if ((_pauseEndTime - Time.time) < 0)
            {
                _isPaused = false;
            }
        }
    }

}
