using UnityEngine;

public class PushPhysics : MonoBehaviour
{
    private float pushPower = 2f;

    /// <summary>
    /// Velocity is replaced, not added: a pushed body moves at the horizontal move direction times
    /// pushPower, 2.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        // no rigidbody
        if (body == null || body.isKinematic)
        {
            return;
        }

        // We dont want to push objects below us
        if(hit.moveDirection.y < -0.3)
        {
            return;
        }

        //Calculate push direction from move direction, 
        //we only push objects to the sides never up and down
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        // apply the push;
        body.linearVelocity = pushDir * pushPower;
    }

}
