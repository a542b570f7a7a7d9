/*
 * Abstract component base requiring parameterless Activate and Deactivate methods.
 */
using UnityEngine;

public abstract class TargetActivable : MonoBehaviour {
    public abstract void Activate();
    public abstract void Deactivate();
}
