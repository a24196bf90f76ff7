/*
 * Each frame, logs the object's local scale and plays its Animation clip "001".
 */
using UnityEngine;

public class BallController : MonoBehaviour 
{
    void Start()
    {
    }

    void Update()
    {
        Debug.Log(gameObject.transform.localScale);
        Animation anim = gameObject.GetComponent<Animation>();
        anim.Play("001");
    }
}
