using UnityEngine;

/// <summary>
/// Base for scenes that start on StartScenario; the default does nothing.
/// </summary>
public class FishSituationBase : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void StartScenario()
    {

    }
}
