/*
 * Defines a shake event that carries a trigger string, and a target that Push shoves with a
 * physics force.
 */
using UnityEngine;

public class PerformPuzzleShake : PelviRio.CitrusGameEvent
{
    public string trigger;

    public PerformPuzzleShake(string t)
        : base()
    {
        trigger = t;
    }
}

public class UIPuzzleTarget : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Push()
    {
        var dir = transform.forward * 1000;
        // A force of 1000 along forward is applied 10 units below the object along its up axis,
        // which tips the body as well as moving it; ForceMode.Acceleration ignores mass.
        var pos = transform.position - 10 * transform.up;

        GetComponent<Rigidbody>().AddForceAtPosition(dir, pos, ForceMode.Acceleration);
    }
}
