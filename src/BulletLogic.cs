/*
 * A bark blast that lives for LifeTime plus the bark delay bonus. It fades out and stretches
 * vertically as it ages, reports obstacles it touches, and recharges the player when it expires.
 */
using UnityEngine;
using DogeRunExtension;

public class BulletLogic : MonoBehaviour {

  public float LifeTime = 0.5f;

  private float elapsedTime;

  private float scale = 0.4f;

  private SpriteRenderer spriteRender;

  void OnTriggerEnter2D(Collider2D coll) {
    if (coll.tag == "obstacle") {
      ScoreManager.ObstacleDestroyed();
    }
  }

  void Start(){
    spriteRender = GetComponent<SpriteRenderer>();
    // Reads the static bonus that GameController.StartGame sets.
    LifeTime += GameController.bonus.BarkDelay;
  }

  void FixedUpdate () {
    elapsedTime += Time.fixedDeltaTime;
    if (LifeTime < elapsedTime) {
      Destroy(gameObject);
      Singleton<PlayerController>.Instance.Recharged();
    }
    Color color = spriteRender.color;
    // Alpha falls linearly from 1 to 0; at 0.25 s of a 0.5 s life it is 0.5.
    color.a = (LifeTime - elapsedTime) / LifeTime;
    spriteRender.color = color;
    transform.localScale = new Vector3(1f, scale);
    // Height grows 1.25 units per second, scaled by 1 plus the expansion bonus.
    scale += 1.25f * (1 + GameController.bonus.BarkExpansion) * Time.fixedDeltaTime;
  }

}
