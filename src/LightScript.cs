/*
 * Makes a light flicker by mapping Perlin noise over time into the range intensityFrom to
 * intensityTo.
 */
using UnityEngine;

public class LightScript : MonoBehaviour {
    public float intensityFrom;
    public float intensityTo;

    public float speedChangeLight;

    private float rnd;

    private Light lightThis;

	// Use this for initialization
	void Start () {
        rnd = Random.Range(intensityFrom, intensityTo);
        lightThis = this.transform.GetComponent<Light>();
    }
	
	// Update is called once per frame
	void Update () {
        // The random value only picks a noise row per light; Lerp clamps n, so intensity stays
        // within the range.
        float n = Mathf.PerlinNoise(rnd, Time.time * speedChangeLight);

        lightThis.intensity = Mathf.Lerp(intensityFrom, intensityTo, n);
    }
}
