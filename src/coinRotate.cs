/*
 * Spins this object each frame about every enabled axis at myRotationSpeed degrees per second.
 */
using UnityEngine;

public class coinRotate : MonoBehaviour {
    public bool isRotateX = false;
    public bool isRotateY = false;
    public bool isRotateZ = false;
    int posOrNeg = 1;
    bool positiveRotation = false;
    public float myRotationSpeed = 180;
    void Start() {
        // Nothing here sets positiveRotation, so it stays false and all rotation runs negative.
        if(!positiveRotation) {
            posOrNeg = -1;
        }
    }

    // Update is called once per frame
    void Update () {
        if(isRotateX == true) {
            // Scaling by Time.deltaTime keeps the speed frame-rate independent: 180 at 60 fps
            // turns about 3 degrees per frame.
            transform.Rotate(myRotationSpeed * Time.deltaTime * posOrNeg, 0, 0);
        }
        if(isRotateY == true) {
            transform.Rotate(0, myRotationSpeed * Time.deltaTime * posOrNeg, 0);
        }
        if(isRotateZ == true) {
            transform.Rotate(0, 0, myRotationSpeed * Time.deltaTime * posOrNeg);
        }
    }
}
