/*
 * Placeholder that stays idle until Delete, which frees its rigidbody, optionally nudges it
 * forward, and destroys it after the given seconds.
 */
using UnityEngine;

public class UnknownAvatar : MonoBehaviour {
    private float time;

    void Start () {
        enabled = false;
	}

    public void Delete(float seconds, bool force)
    {
        enabled = true;
        time = Time.time + seconds;

        GetComponentInChildren<Rigidbody>().constraints = 0;

        if (force)
        {
            GetComponentInChildren<Rigidbody>().AddForce(Vector3.forward * 0.5f, ForceMode.Impulse);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(Time.time > time)
        {
            Destroy(gameObject);
        }
	}
}
