using UnityEngine;

public class Bullet : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Called by name, so renaming Destroy() breaks the ten-second lifetime.
        Invoke("Destroy", 10);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Destroy()
    {
        Destroy(this.gameObject);
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Hit: " + col.transform.name);
        Destroy();
    }

}
