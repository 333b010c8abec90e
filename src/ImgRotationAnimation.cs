using UnityEngine;
public class ImgRotationAnimation : MonoBehaviour
{
    private float speed = -5.0f;
    private RectTransform rect = null;
    private float frameTime = 0.0f;
    // Start is called before the first frame update
    void Start()
    {
        rect = this.GetComponent<RectTransform>();
    }
    // Update is called once per frame
    void Update()
    {
        // Counts frames, not seconds.
        frameTime += 1.0f;
        // Negative Z turns clockwise; after 10 frames the angle is -50 degrees.
        rect.rotation = Quaternion.Euler(0, 0, speed * frameTime);
    }
}
