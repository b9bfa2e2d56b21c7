using UnityEngine;

public class SkillsController : MonoBehaviour
{
    //skill
    public GameObject[][] skills;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
