/*
 * An empty marker component that declares no fields or behaviour.
 */
using UnityEngine;

public class ARObject : MonoBehaviour
{
}
