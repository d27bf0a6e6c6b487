/*
 * Forwards turn calls to the BallController found on the object tagged "Ball".
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private BallController ballController; 


    void Start()
    {
        // Throws if no object carries the "Ball" tag when Start runs.
        ballController = GameObject.FindGameObjectWithTag("Ball").GetComponent<BallController>();
    }

    void TurnFirstPlayer()
    {
       ballController.FirstPlayer();
    }


    void TurnSecondPlayer()
    {
       ballController.SecondPlayer();
    }
}
