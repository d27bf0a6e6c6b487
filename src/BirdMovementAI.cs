/*
 * Steers a bird's BirdMovement through waypoints by changing its movement type. A coroutine loop
 * picks random types from BehaviourMotion and holds each one for a random time. Meanwhile, Update
 * watches the distance to the first waypoint and takes over near it. Within 10 it forces linear
 * flight; within 4 it starts a spiral and drops that waypoint; at the last waypoint, within 2, it
 * finishes and destroys the parent object. A spiral phase waits until BirdMovement clears
 * isSpiralMovement.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(BirdMovement))]
public class BirdMovementAI : BaseAnimalAI
{
    public MinMaxValue spiralDelay;
    public MinMaxValue linearTimeOfMovement;
    public MinMaxValue sinusoidTimeOfMovement;

    /// <summary>
    /// Movement types stored as floats and cast to AnimalMovementType. The list must hold at least
    /// one entry whenever the loop draws a random type.
    /// </summary>
    private List<float> _randomMovementTypes = new List<float>();
    public List<float> BehaviourMotion
    {
        get
        {
            return _randomMovementTypes;
        }
        set
        {
            _randomMovementTypes = value;
        }
    }

    private BirdMovement _birdMovement;
    private Animator animator;


    void Start()
    {
        _birdMovement = GetComponent<BirdMovement>();
        animator = GetComponent<Animator>();


        // The loop starts only if the inherited isAIRunning flag is already true.
        ActivateMovementAI(isAIRunning);
    }

    [ContextMenu("ActivateMovementAI")]
    public void ActivateMovementAI(bool status)
    {
        isAIRunning = status;
        if (isAIRunning)
        {
            // Each true call starts another loop. A false call only clears the flag, which ends
            // any running loop at its next check.
            StartCoroutine(Move());
        }
    }

    void Update()
    {
        if (!_birdMovement.isMovementFinished)
        {
            // Measured to wayPoints[0], so the list must be non-empty while movement is
            // unfinished.
            float distanceToPoint = Vector3.Distance(_birdMovement.birdTransform.position, _birdMovement.wayPoints[0].wayPoint);
            if (_birdMovement.wayPoints.Count > 1)
            {
                // Checked before the spiral test. Coming within 10 first stops the random loop and
                // forces Linear; with the type then Linear, the next frames reach the 4 test.
                if (distanceToPoint < 10f && _birdMovement.movementType != AnimalMovementType.Linear)
                {
                    StopAllCoroutines();

                    animator.SetTrigger("Fly");
                    _birdMovement.movementType = AnimalMovementType.Linear;
                }
                else if (distanceToPoint < 4f && _birdMovement.movementType != AnimalMovementType.Spiral)
                {
                    StopAllCoroutines();

                    // Move runs synchronously up to its first yield, so the type is Spiral at
                    // once. Removing the reached waypoint moves the distance check to the next
                    // point, so the 10 test does not immediately switch back to linear.
                    StartCoroutine(Move(AnimalMovementType.Spiral));

                    _birdMovement.wayPoints.RemoveAt(0);

                }
            }
            else
            {
                // With only the last waypoint left, no spiral is started; the bird finishes on
                // arrival.
                if (distanceToPoint < 2f)
                {
                    MovementFinished();
                }
            }
        }


    }


    /// <summary>
    /// A None argument makes each pass random. A given type is used for one pass only, then reset
    /// to None at the end of the loop.
    /// </summary>
    System.Collections.IEnumerator Move(AnimalMovementType movementType = AnimalMovementType.None)
    {
        while (isAIRunning)
        {
            if (movementType == AnimalMovementType.None)
            {
                movementType = GetRandomBirdMovementType();
            }
            
            _birdMovement.movementType = movementType;

            if (movementType == AnimalMovementType.Linear)
            {
                animator.SetTrigger("Fly");
                yield return new WaitForSeconds(linearTimeOfMovement.GetRandom());
            }
            else if (movementType == AnimalMovementType.Sinusoidal)
            {
                animator.SetTrigger("Fly");
                yield return new WaitForSeconds(sinusoidTimeOfMovement.GetRandom());
            }
            else if (movementType == AnimalMovementType.Spiral)
            {
                // From Idle the bird takes off with Fly; otherwise it glides into the spiral.
                animator.SetTrigger(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ? "Fly" : "Glide");
                _birdMovement.isSpiralMovement = true;
                  
                // Resumes only once BirdMovement sets isSpiralMovement back to false.
                yield return new WaitWhile(() => _birdMovement.isSpiralMovement);
                
                animator.SetTrigger("Landing");
                yield return new WaitForSeconds(spiralDelay.GetRandom());
            }

            movementType = AnimalMovementType.None;
        }
    }

    AnimalMovementType GetRandomBirdMovementType()
    {
        // The integer Range excludes its upper bound, so every index is valid for a non-empty
        // list.
        int random = UnityEngine.Random.Range(0, _randomMovementTypes.Count);

        return (AnimalMovementType)_randomMovementTypes[random];
    }

    /// <summary>
    /// Notifies the controller only if one exists, then destroys the parent GameObject, and this
    /// object with it.
    /// </summary>
    protected override void RemoveAnimal()
    {
        if (AnimalsController.HasInstance)
        {
            AnimalsController.Instance.OnRemoveAnimalFromScene(this);
        }  

        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Marks movement finished first, so Update's checks stop before the object is destroyed.
    /// </summary>
    void MovementFinished()
    {
        _birdMovement.isMovementFinished = true;
        _birdMovement.movementType = AnimalMovementType.None;

        StopAllCoroutines();

        RemoveAnimal();
    }
}
