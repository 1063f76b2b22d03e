/*
 * Draws a gauge of the points gained from the previous boss toward the next one, redrawn whenever
 * AdventureManager_Fix.Instance.GetEcstacyPoint changes, and shows a Max marker when the gauge is
 * full or when ForceMaxGauge is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using System.Linq;


public class MPUIManager_Fix : MonoBehaviour {


  public static MPUIManager_Fix Instance;

  private Image _GaugeBar;
  private Image _GaugeMax;
  public bool ForceMaxGauge;

  void Awake()
  {
    Instance = this;
    ForceMaxGauge = false;
    this._GaugeBar = gameObject.GetComponentsInChildren<Image>().Where(x => x.name == "GaugeFilter").Single();
    this._GaugeMax = gameObject.GetComponentsInChildren<Image>().Where(x => x.name == "Max").Single();
  }
  void Start()
  {
    AdventureManager_Fix.Instance.GetEcstacyPoint.Subscribe(x =>
    {
      this.Reload(x);
    });
  }



  public void Reload(float x)
  {
    //フェーバーへのゲインバー：一つ前のボスから現在のボス
    if (this.ForceMaxGauge)
    {
      this._GaugeBar.fillAmount = 1;
    }
    else
    {
      // With ParentWave 10 and RequireWave 30, 20 points give 0.5; Image clamps fillAmount to the
      // range 0 to 1.
      this._GaugeBar.fillAmount = (x - AdventureManager_Fix.Instance.ParentWave) / (AdventureManager_Fix.Instance.RequireWave - AdventureManager_Fix.Instance.ParentWave);
    }

    // The marker shows only when the bar is full and the current points reach RequireWave, or when
    // it is forced; alpha 0 hides it.
    if ((this._GaugeBar.fillAmount >= 1.0f && AdventureManager_Fix.Instance.GetEcstacyPoint.Value >= AdventureManager_Fix.Instance.RequireWave) || this.ForceMaxGauge)
        this._GaugeMax.color = new Color(1,1,1,1);
      else
        this._GaugeMax.color = new Color(1, 1, 1, 0);

  }
}
