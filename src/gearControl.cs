/*
 * Animates a loading indicator: two gears spin one degree per frame in opposite directions, and
 * every three seconds a coroutine hides all dots and then reveals the first three one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Util;

public class gearControl : MonoBehaviour
{
    public GameObject smallGear;
    public GameObject bigGear;
    public GameObject[] Dots;
    private Quaternion smallOriginQuaternion;
    private Quaternion bigOriginQuaternion;
    private Counter coroutineCounter;

    // Start is called before the first frame update
    void Start()
    {
        smallOriginQuaternion = smallGear.transform.rotation;
        bigOriginQuaternion = bigGear.transform.rotation;
        coroutineCounter = new Counter(3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is per frame, not per second, so spin speed follows the frame rate.
        smallGear.transform.Rotate(new Vector3(0f,0f,1f), Space.Self);
        bigGear.transform.Rotate(new Vector3(0f,0f,-1f), Space.Self);

        if (smallGear.transform.rotation.eulerAngles.z <= -360 + smallOriginQuaternion.eulerAngles.z){
            smallGear.transform.rotation = smallOriginQuaternion;
        }

        if (bigGear.transform.rotation.eulerAngles.z >= 360 + bigOriginQuaternion.eulerAngles.z){
            bigGear.transform.rotation = bigOriginQuaternion;
        }

        if (coroutineCounter != null && coroutineCounter.Increase(Time.deltaTime))
        {
            // Every three seconds of frame time a fresh sequence starts, showing dots at 0.6, 1.5
            // and 2.4 seconds, just inside the three-second period.
            StopCoroutine(DotsControlCEnumerator());
            StartCoroutine(DotsControlCEnumerator());
            coroutineCounter.Reset();
        }
    }

    /// <summary>
    /// dots controll function
    /// </summary>
    /// <returns></returns>
    IEnumerator DotsControlCEnumerator(){
        foreach(var oneDot in Dots){
            oneDot.SetActive(false);
        }
        yield return new WaitForSeconds(0.6f);
        // Indexes 0 to 2 are used directly, so Dots needs at least three entries.
        Dots[0].SetActive(true);
        yield return new WaitForSeconds(0.9f);
        Dots[1].SetActive(true);
        yield return new WaitForSeconds(0.9f);
        Dots[2].SetActive(true);
    }

    private void OnDestroy()
    {
        StopCoroutine(DotsControlCEnumerator());
    }
}
