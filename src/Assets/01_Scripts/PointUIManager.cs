/*
 * Shows Point as "Point: n" on this GameObject's Text. MinePointManager writes the remaining
 * pending amount into Point.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class PointUIManager : MonoBehaviour 
{
	public static PointUIManager Instance;

	public LongReactiveProperty Point = new LongReactiveProperty(0);

	private Text _Text;

	// Use this for initialization
	private void Awake () 
	{
		Instance = this;

		_Text = gameObject.GetComponent<Text>();

		Point.Subscribe(x => {
			_Text.text = string.Format("Point: {0:d}", x);
		});
	}

	private void Start () 
	{
	
	}
}
