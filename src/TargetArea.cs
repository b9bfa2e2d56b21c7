using UnityEngine;

public class TargetArea : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Anything entering this trigger must carry a bulletController, which is told the
        // transform it hit.
        collider.gameObject.GetComponent<bulletController>().hitTarget(transform);
    }
}
