/*
 * Base vertical gravity, which GameController scales by the gravity bonus.
 */
using UnityEngine;

public class ConstantValue {
  public static int Gravity = -60;
}
