/*
 * Keeps the current collision of each part in a static array of 11 slots shared by all instances.
 * Each instance writes its slot index, which must lie in 0–10. A Tire touching Ground is not
 * recorded, and any exit clears the slot.
 */
using UnityEngine;

public class CollisionDetect : MonoBehaviour
{
    public static Collision[] collision;
    public int index;

    void Start()
    {
        if (collision == null)
        {
            collision = new Collision[11];
            for (int i = 0; i < collision.Length; i++)
            {
                collision[i] = null;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(gameObject.tag == "Tire" && collision.gameObject.tag == "Ground")
        {
            return;
        }

        CollisionDetect.collision[index] = collision;
        Debug.Log(this.gameObject.name + " with " + collision.gameObject.name);
    }

    private void OnCollisionExit(Collision collision)
    {
        CollisionDetect.collision[index] = null;
    }
}
