/*
 * Runs after the logo animation ends: it resets save data on a first run, rebuilds the four shop
 * prices from stored purchase counts, saves, and loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class Logo : MonoBehaviour {

  public void Awake()
  {
    Application.targetFrameRate = 30;
  }

  public void OnEndAnimation()
  {
    // A missing key reads as 1, so a first run wipes every preference and all counts below then
    // read 0.
    if (PlayerPrefs.GetInt("First_Tutorial", 1) == 1)
    {
      PlayerPrefs.DeleteAll();
    }

    int hpBuyPoint = 100;
    int mBuyPoint = 100;
    int auraBuyPoint = 100;
    int bombBuyPoint = 100;

    //開始時の買い値を復元
    var hpbuycount = PlayerPrefs.GetInt("HPPtsBuyCount", 0);
    // Purchase i adds 2i, so 3 purchases give 100+0+2+4 = 106.
    for (int i = 0; i < hpbuycount; i++)
      hpBuyPoint += i * 2;

    PlayerPrefs.SetInt("ParentBuyHPPoint", hpBuyPoint);

    var mpbuycount = PlayerPrefs.GetInt("MPtsBuyCount", 0);
    for (int i = 0; i < mpbuycount; i++)
      mBuyPoint += i * 2;

    PlayerPrefs.SetInt("ParentBuyMPoint", mBuyPoint);

    var aurabuycount = PlayerPrefs.GetInt("AuraPtsBuyCount", 0);
    // Each step is truncated to int, so 4 purchases give 100+0+1+3+4 = 108.
    for (int i = 0; i < aurabuycount; i++)
      auraBuyPoint += (int)(i * 1.5f);

    PlayerPrefs.SetInt("ParentBuyAuraPoint", auraBuyPoint);

    var bombbuycount = PlayerPrefs.GetInt("BombPtsBuyCount", 0);
    for (int i = 0; i < bombbuycount; i++)
      bombBuyPoint += (int)(i * 1.5f);

    PlayerPrefs.SetInt("ParentBuyBombPoint", bombBuyPoint);

    PlayerPrefs.SetInt("Fix_Shop_Price", 1);

    //保存してシーン移動
    PlayerPrefs.Save();

    SceneManager.LoadScene("Untitled");

  }

}
