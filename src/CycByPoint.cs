/*
 * Rotates its object 30 degrees about the z axis on start, and stores a point, radius and start
 * angle through setters that each return the same component for chaining.
 */
using UnityEngine;

public class CycByPoint : MonoBehaviour
{
    private float radius;
    private float startAngle;
    private UnityEngine.Vector3 point;

    // Use this for initialization
    void Start()
    {
      transform.Rotate(Vector3.forward,30); 
    }

    // Update is called once per frame
    void Update()
    {

    }

    public CycByPoint setPoint(Vector3 point){
        this.point=point;
        return this;
    }

    public CycByPoint setRadius(float radius){
        this.radius=radius;
        return this;
    }

    public CycByPoint  setStartAngle(float angle){
        this.startAngle=angle;
        return this;
    }
}
