/*
 * Keeps the HP gauge in step with the hero: Awake caches the child Image named GaugeFilter, and
 * Start refreshes its fill on every Hp notification.
 */
using System;
using UnityEngine;
using System.Linq;
using UniRx;
using UnityEngine.UI;

public class HPUIManager : MonoBehaviour 
{
    public static HPUIManager Instance;
    private Image _GaugeBar;

    void Awake()
    {
        Instance = this;
        // Single throws unless exactly one child Image is named GaugeFilter.
        _GaugeBar = gameObject.GetComponentsInChildren<Image>().Where(x => x.name == "GaugeFilter").Single();
    }

    // Use this for initialization
    void Start () 
    {
        Hero.Instance.Hp
            .Subscribe(x =>
            {
              Reload(x);
            });
	}

    public void Reload(long x)
    {
        // Ignores its argument and reads both values from Hero, so Hp 6 of MaxHp 10 fills 0.6.
        _GaugeBar.fillAmount = (float)Hero.Instance.Hp.Value / (float)Hero.Instance.MaxHp.Value;
    }
}
