// Stand-in for the vehicle controller of a bought vehicle-controller package: only the flags that RCCCarChange sets.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl, runEngineAtAwake, engineRunning;
}
