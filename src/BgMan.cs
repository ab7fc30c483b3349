/*
 * Scrolls the background texture with the object's world position, scaled by speed/10000; speed 10
 * shifts the offset 0.001 per unit moved.
 */
using UnityEngine;

public class BgMan : MonoBehaviour {

    public float speed;

    float speedTrue;

    Renderer rend;

    void Start() {
        rend = GetComponent<MeshRenderer>();
        speedTrue = speed / 10000;
    }

    // Update is called once per frame
    void Update()
    {
        rend.material.mainTextureOffset = new Vector2((gameObject.transform.position.x * speedTrue),(gameObject.transform.position.y * speedTrue));

    }
}
