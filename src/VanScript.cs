using UnityEngine;

public class VanScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCollisionEnter(Collision col)
    {

        // Only the object named exactly VanEnd counts; it is destroyed and the van removed one
        // second later.
        if (col.transform.name == "VanEnd")
        {
            Destroy(col.transform.gameObject);
            Mission1.vanEnd = true;
            Level1Manager.vanEnd = true;
            Invoke("Kill", 1f);
        }
    }

    private void Kill()
    {
        Destroy(gameObject);
    }
}
