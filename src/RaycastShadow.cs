/*
 * Each frame, casts a ray down from just above the caster against the start platform's collider,
 * keeps this object at its starting x and z, lays it on the hit point and fades it with height.
 */
using UnityEngine;

public class RaycastShadow : MonoBehaviour {
    public GameObject caster;
    private Vector3 initialPos;

    private void Start()
    {
        initialPos = transform.position;
    }

    void Update () {
	    Ray ray = new Ray(caster.transform.position + Vector3.up * 0.5f, Vector3.down);
        RaycastHit hit;
        if(StartPlatform.collider.Raycast(ray, out hit, 100f))
        {
            var newPos = initialPos;
            newPos.y = hit.point.y + 0.01f;
            transform.position = newPos;

            float colorDist = Vector3.Distance(hit.point, caster.transform.position);
            var c = renderer.material.color;
            // Alpha falls linearly to zero at one unit: a caster 0.25 above the hit point gives
            // alpha 0.75.
            c.a = 1f - Mathf.Clamp01(colorDist);
            renderer.material.color = c;
        }
	}
}
