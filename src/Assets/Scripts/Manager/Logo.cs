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
    if (PlayerPrefs.GetInt("First_Tutorial", 1) == 1)
    {
      PlayerPrefs.DeleteAll();
    }

    int currentBuyPointValue = 100;
    int currentBuyPointValue2 = 100;
    int currentBuyPointValue3 = 100;
    int currentBuyPointValue4 = 100;

    //開始時のパーティン買いを復元
    var partyinbuycount = PlayerPrefs.GetInt("HPPtsBuyCount", 0);
    for (int i = 0; i < partyinbuycount; i++)
      currentBuyPointValue += i * 2;

    PlayerPrefs.SetInt("ParentBuyHPPoint", currentBuyPointValue);

    var mpbuycount = PlayerPrefs.GetInt("MPtsBuyCount", 0);
    for (int i = 0; i < mpbuycount; i++)
      currentBuyPointValue2 += i * 2;

    PlayerPrefs.SetInt("ParentBuyMPoint", currentBuyPointValue2);

    var aurabuycount = PlayerPrefs.GetInt("AuraPtsBuyCount", 0);
    for (int i = 0; i < aurabuycount; i++)
      currentBuyPointValue3 += (int)((float)i * 1.5f);

    PlayerPrefs.SetInt("ParentBuyAuraPoint", currentBuyPointValue3);

    var bombbuycount = PlayerPrefs.GetInt("BombPtsBuyCount", 0);
    for (int i = 0; i < bombbuycount; i++)
      currentBuyPointValue4 += (int)((float)i * 1.5f);

    PlayerPrefs.SetInt("ParentBuyBombPoint", currentBuyPointValue4);

    PlayerPrefs.SetInt("Fix_Shop_Price", 1);

    //保存してシーン移動
    PlayerPrefs.Save();

    SceneManager.LoadScene("Untitled");

  }

}
