/*
 * Spins the object forever by z_angle at a linear speed, ignoring Time.timeScale so a zero time
 * scale does not stop it.
 */
using UnityEngine;

public class SCR_RotateLoop : MonoBehaviour
{
    public int speed;
    public int z_angle;

    void Start()
    {
        iTween.RotateBy(gameObject, iTween.Hash(
                "z", z_angle,
                "speed", speed,
                "easetype", "linear",
                "looptype", "loop",
                "ignoretimescale", true));
    }
}
