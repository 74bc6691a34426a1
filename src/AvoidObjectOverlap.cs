/*
 * Each frame keeps this object at least Distance away from Other along local x.
 */
using UnityEngine;

public class AvoidObjectOverlap : MonoBehaviour
{

    [Header("Hack behaviour, dont use unless must")]
    public GameObject Other;
    public float Distance = 10;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The object is always pushed to Other's left: with Other at x 0 and Distance 10, an x of
        // 4 becomes -10.
        if (Mathf.Abs(this.transform.localPosition.x - Other.transform.localPosition.x) < Distance)
        {
            Vector3 pos = this.transform.localPosition;
            pos.x = Other.transform.localPosition.x - Distance;
            this.transform.localPosition = pos;
        }
    }
}
