/*
 * Scrolls a background sprite at a fraction of the camera's x movement. When the camera gets more
 * than half a sprite width past the sprite, it shifts the base position by one width so the layer
 * repeats.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    private float length, startpos;
    public GameObject cam;
    public float parallexEffect;

    private void Start()
    {
        startpos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    private void Update()
    {
        // Example: parallexEffect 0.3 at camera x 10 gives move 3 and distance 7; with length 20
        // and startpos 0, the tile wraps only once distance passes 10.
        float distance = cam.transform.position.x * (1 - parallexEffect);
        float move = cam.transform.position.x * parallexEffect;

        transform.position = new Vector3(startpos + move, transform.position.y, transform.position.z);

        if(distance > startpos + length/2)
        {
            startpos += length;
        }
        else if (distance < startpos - length / 2)
        {
            startpos -= length;
        }
    }
}
