/*
 * Abstract component base forcing subclasses to implement parameterless Activate and Deactivate.
 */
using UnityEngine;

public abstract class FormActivable : MonoBehaviour {

    public abstract void Activate();
    public abstract void Deactivate();
}
