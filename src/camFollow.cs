/*
 * Starts the camera at the height of the win marker, then eases it toward a point 2 units above
 * the player.
 */
using UnityEngine;
public class camFollow : MonoBehaviour
{
    Vector3 target;
    Transform player;
    public Transform win;
    bool slowFollow = true;
	// Use this for initialization
	void Start ()
    {
        transform.position = new Vector3(transform.position.x,win.position.y, transform.position.z);
        player = FindObjectOfType<player>().transform;
    }
	// Update is called once per frame
	void Update ()
    {
        if (player) {
            target = new Vector3(transform.position.x, player.position.y + 2, transform.position.z);
            // Slow mode closes a Time.deltaTime fraction of the gap each frame. For example, at
            // 0.02 the camera moves from y 10 toward 5 and lands at 9.8.
            if (slowFollow)
            {
                transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime);
            }
            // Once the camera is above the target, slow mode ends for good. From then on it
            // follows only downward, at twice the rate.
            if (transform.position.y > player.transform.position.y+ 2) {
                slowFollow = false;
                transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime *2); 

            }
        }
    }
}
