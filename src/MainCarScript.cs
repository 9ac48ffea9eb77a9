/*
 * An empty component that Scene.Build attaches to the manager and stores in MCS.
 */
using UnityEngine;

public class MainCarScript : MonoBehaviour
{
}
