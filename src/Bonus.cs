/*
 * Six public serialized tuning values, five floats and one int, that Unity can edit and store with
 * their owner.
 */
using UnityEngine;

[System.Serializable]
public class Bonus {

    [SerializeField]
    public float DoubleJump;
    [SerializeField]
    public float Gravity;
    [SerializeField]
    public int Immunity;
    [SerializeField]
    public float Multiplier;
    [SerializeField]
    public float BarkDelay;
    [SerializeField]
    public float BarkExpansion;
   
}
