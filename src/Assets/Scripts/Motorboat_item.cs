/*
 * While picked up, the body grows heavier and is spun every frame.
 */
using UnityEngine;

public class Motorboat_item : MonoBehaviour
{
    public bool pickedUp;

    private void Update()
    {
        if (pickedUp)
        {
            // Per frame, so at 60 fps mass rises by 0.6 a second.
            GetComponent<Rigidbody2D>().mass += 0.01f;
            GetComponent<Rigidbody2D>().AddTorque(5.0f);
        }
       
    }
}
