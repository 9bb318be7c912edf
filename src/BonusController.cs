/*
 * A pickup that reacts once to the player. A video card adds a score multiplier, and a coin counts
 * as taken. Both show a message and destroy themselves, and a coin that goes off view untaken
 * counts as missed.
 */
using UnityEngine;
using DogeRunExtension;

public class BonusController : MonoBehaviour {

  public BonusType bonusType;
  public float multiplier = 0.2f;

  private bool triggered = false;
  private bool taken = false;

  private HUDManager hudManager;

  void Start(){
    hudManager = Singleton<HUDManager>.Instance;
  }

  void OnTriggerEnter2D(Collider2D coll) {
    // Blocks a second player collider that enters before Destroy takes effect.
    if (triggered) {
      return;
    }
    if (coll.tag == "Player") {
      triggered = true;
      Debug.Log("Bonus trigger " + coll.tag);
      switch (bonusType) {
      case BonusType.VideoCard:{
        ScoreManager.AddMultiplier(multiplier);
        hudManager.ShowText("Very multiplier");
        Destroy(gameObject);
      }break;
      case BonusType.DogeCoin:{
        ScoreManager.CoinTaken();
        hudManager.ShowText("Much bonus");
        // Set before Destroy so OnBecameInvisible does not also count this coin as missed.
        taken = true;
        Destroy(gameObject);
      }break;
      }
    }
  }

  public enum BonusType{
    DogeCoin, VideoCard
  }

  void OnBecameInvisible() {
    if (!taken && bonusType == BonusType.DogeCoin) {
      ScoreManager.CoinMissed();
    }
  }

}
