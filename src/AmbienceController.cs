/*
 * Drops a random face from a pool every so often. The face is taken out of the pool, moved
 * sideways by a random offset and handed to physics, and after 10 seconds it is parked below the
 * scene and returned to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DogeRunExtension;

public class AmbienceController : MonoBehaviour {
  public List<GameObject> faces;
  public float RepeatingTime = 30f;

  /// <summary>
  /// The first face appears 5 seconds after start.
  /// </summary>
  float elapsedTime = 5f;

  void FixedUpdate() {
    elapsedTime -= Time.fixedDeltaTime;
    if (elapsedTime <= 0) {
      ShowFace();
      // With RepeatingTime 30 the next face comes after a random 20 to 40 seconds.
      elapsedTime = Random.Range(RepeatingTime - 10, RepeatingTime + 10);
    }
  }

  public void ShowFace() {
    Debug.Log("ShowFace");
    GameObject obj = faces[Random.Range(0,faces.Count)];
    faces.Remove(obj);
    float size = obj.renderer.bounds.size.x;
    obj.transform.Translate(Random.Range((Singleton<ScreenManager>.Instance.bottomLeft.x - size), (Singleton<ScreenManager>.Instance.topRight.x - size)), 0 ,0);
    obj.rigidbody2D.isKinematic = false;
    StartCoroutine("RemoveFace", obj);
  }

  IEnumerator RemoveFace(GameObject obj) {
    yield return new WaitForSeconds(10f);
    Debug.Log("RemoveFace");
    faces.Add(obj);
    obj.rigidbody2D.isKinematic = true;
    // Resetting x to 0 makes the next Translate offset start from the same place.
    obj.transform.position = new Vector3(0,-30f,0);
  }

}
