/*
 * Places the face at the target's position plus a small fixed offset, after movement each frame.
 */
using UnityEngine;

public class SnakeFaceController : MonoBehaviour
{
    public GameObject target;    

    Vector3 diff = new Vector3(0.1f, 0.05f, 0);

    public void LateUpdate()
    {
        if (target == null) return;

        transform.position = target.transform.position + diff;
    }
}
