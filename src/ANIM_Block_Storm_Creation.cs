/*
 * Spawns a 3-unit cube at a random spot in the plane facing the parent and parents it there. The
 * cube flies at speed 30 toward target with Unity gravity off, and the target point is handed to
 * Anim_storm_fall.
 */
using UnityEngine;

public class ANIM_Block_Storm_Creation : MonoBehaviour
{
    public GameObject target;

    public void CreateBlock()
    {
        Vector3 down = (transform.parent.position - transform.position).normalized;
        Vector3 left = transform.right;
        Vector3.OrthoNormalize(ref down, ref left);
        GameObject block = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Vector3 forward = transform.forward;
        Vector3.OrthoNormalize(ref down, ref left, ref forward);
        // The integer Random.Range excludes its upper bound, so each offset is a whole number from
        // -10 to 9 along the two axes made orthonormal to down.
        block.transform.position = transform.position + left * Random.Range(-10, 10) + forward * Random.Range(-10, 10);
        block.transform.localScale = new Vector3(3, 3, 3);
        block.transform.parent = transform.parent;
        Vector3 pos = target.transform.position + target.transform.right * Random.Range(-5, 5) + target.transform.forward * Random.Range(-10, 10);
        block.AddComponent<Rigidbody>();
        pos = target.transform.position;
        block.GetComponent<Rigidbody>().velocity = 30 * (pos - block.transform.position).normalized;
        print(block.GetComponent<Rigidbody>().velocity);
        block.GetComponent<Rigidbody>().useGravity = false;
        block.AddComponent<Anim_storm_fall>();
        block.GetComponent<Anim_storm_fall>().SetPoint(pos);
    }
}
