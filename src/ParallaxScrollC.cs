/*
 * Scrolls this object's renderer texture sideways over time at the serialized speed, using its own
 * material copy.
 */
using UnityEngine;

public class ParallaxScrollC : MonoBehaviour
{
    [SerializeField]
    private float speed = 1f;
    private Material material;

    void Awake()
    {
        Renderer renderer = GetComponent<Renderer>();
        material = Instantiate(renderer.material);
        renderer.material = material;
    }

    void Update()
    {
        // Modulo 1 wraps the offset; e.g. time 2.5 at speed 1 gives 0.5.
        material.SetTextureOffset("_MainTex", new Vector2(Time.time * speed % 1f, 0f));
    }
}
