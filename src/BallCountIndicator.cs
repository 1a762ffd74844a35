/*
 * Shows the ball count in a label that trails the target at diffX to its left and only ever moves
 * right.
 */
using UnityEngine;

public class BallCountIndicator : MonoBehaviour
{
    [SerializeField] TextMesh textMesh;
    public GameObject target;
    public float diffX = 2f;
    Vector3 pos = Vector3.one;

    void Start()
    {
        // Start reads target, so it must be set before the component first runs; BallGenerator
        // assigns it and then enables the component.
        pos.y = target.transform.position.y;
        pos.z = target.transform.position.z;
    }

    public void ChangeTarget(GameObject go)
    {
        target = go;
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null) return;
        
        pos.x = target.transform.position.x - diffX;
        pos.y = target.transform.position.y;
        pos.z = target.transform.position.z;

        // A target that moves back leaves the label where it is.
        if(pos.x > transform.position.x)
            transform.position = pos;
    }

    public void RefreshText(int value)
    {
        textMesh.gameObject.SetActive(true);
        textMesh.text = value.ToString();
    }

}
