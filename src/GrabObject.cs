using UnityEngine;

/// <summary>
/// Meat that the active player can carry on its DragPoint.
/// </summary>
public class GrabObject : MonoBehaviour
{
    public void JoinObject()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        transform.parent = GameObject.FindWithTag("Player").GetComponent<Controller>().DragPoint.transform;
        transform.localPosition = Vector3.zero;
    }

    public void UnJoinObject()
    {
        transform.parent = null;
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
