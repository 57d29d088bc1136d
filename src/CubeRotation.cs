/*
 * Each frame, turns Cube to Head's local yaw alone, with no pitch or roll.
 */
using UnityEngine;

public class CubeRotation : MonoBehaviour
{
    public GameObject Head;
    public GameObject Cube;
    void Start()
    {
    }
    void Update()
    {
        Cube.transform.rotation = Quaternion.Euler(new Vector3(0, Head.transform.localEulerAngles.y, 0));
    }

}
