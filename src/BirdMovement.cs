using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies the bird toward its first waypoint in the current movement type: straight, along a
/// sine wave, or in a narrowing spiral around the point (isSpiralMovement clears when it ends).
/// </summary>
public class BirdMovement : MonoBehaviour
{
    public Transform birdTransform;
    public List<WayPoint> wayPoints = new List<WayPoint>();
    public AnimalMovementType movementType;
    public bool isMovementFinished;
    public bool isSpiralMovement;

    public float speed = 3f;
    public float waveAmplitude = 0.5f;
    public float waveFrequency = 2f;
    public float spiralRadius = 2f;
    public float spiralDuration = 2f;

    private float _spiralTime;
    private Vector3 _spiralCentre;

    private void Update()
    {
        if (isMovementFinished || wayPoints.Count == 0)
            return;
        Vector3 target = wayPoints[0].wayPoint;
        switch (movementType)
        {
            case AnimalMovementType.Linear:
                birdTransform.position = Vector3.MoveTowards(birdTransform.position, target, speed * Time.deltaTime);
                break;
            case AnimalMovementType.Sinusoidal:
                var next = Vector3.MoveTowards(birdTransform.position, target, speed * Time.deltaTime);
                next.y += Mathf.Sin(Time.time * waveFrequency) * waveAmplitude * Time.deltaTime;
                birdTransform.position = next;
                break;
            case AnimalMovementType.Spiral:
                if (!isSpiralMovement)
                    break;
                // Around the point reached: the AI has already moved on to the next one.
                if (_spiralTime == 0f)
                    _spiralCentre = birdTransform.position;
                _spiralTime += Time.deltaTime;
                float t = Mathf.Clamp01(_spiralTime / spiralDuration);
                float angle = t * 4f * Mathf.PI;
                float radius = spiralRadius * (1f - t);
                birdTransform.position = _spiralCentre + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
                if (t >= 1f)
                {
                    isSpiralMovement = false;
                    _spiralTime = 0f;
                }
                break;
        }
    }
}
