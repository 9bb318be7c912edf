/*
 * Keeps the coin balance in memory, loads it lazily from encrypted prefs and writes every change
 * straight back.
 */
using UnityEngine;
using DogeRunExtension;

public class DogeCoinManager : Singleton<DogeCoinManager> {

  private int _dogeCoinWallet;

  public int DogeCoinWallet {
    get {
      // Zero also stands for "not loaded yet", so a real zero balance rereads storage on every
      // get.
      if (_dogeCoinWallet == 0) {
        _dogeCoinWallet = EncryptedPlayerPrefs.GetInt("DogeCoinWallet", 0);
      }
      return _dogeCoinWallet;
    }
    set {
      _dogeCoinWallet = value;
      EncryptedPlayerPrefs.SetInt("DogeCoinWallet", value);
    }
  }

  public void AddDogeCoin(int value) {
    DogeCoinWallet += value;
  }

  public void RemoveDogeCoin(int value) {
    DogeCoinWallet -= value;
  }

}
