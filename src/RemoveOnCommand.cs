/*
 * Destroys its own GameObject when DestroyThisObject is called.
 */
using UnityEngine;

public class RemoveOnCommand : MonoBehaviour {

    public void DestroyThisObject() {
        Destroy(gameObject);
    }

}
