/*
 * Holds the total Point and a pending SubtractionPoint. The pending amount drains into the total
 * one unit per frame, capped at 999999999. A tap or click settles the whole pending amount at
 * once. PointUIManager is kept equal to the remaining pending amount.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class MinePointManager : MonoBehaviour 
{
	public static MinePointManager Instance;

	public LongReactiveProperty Point = new LongReactiveProperty();
	public LongReactiveProperty SubtractionPoint = new LongReactiveProperty();

	private void Awake () 
	{
		Instance = this;

		this.UpdateAsObservable()
			.Where(_ => (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
			.Where(_ => SubtractionPoint.Value > 0)
			.Subscribe(x => 
			{	
				long p = SubtractionPoint.Value;
				// For example, a total of 999999990 plus 20 pending would pass the cap, so the
				// total is set to the cap and the excess is dropped.
				if(p + Point.Value < 999999999)
				{
					Point.Value += p;	
				}
				else
				{	
					Point.SetValueAndForceNotify(999999999);
				}
				
				SubtractionPoint.SetValueAndForceNotify(0);
				PointUIManager.Instance.Point.SetValueAndForceNotify(0);
				
			});

		this.UpdateAsObservable()
			.Where(_ => SubtractionPoint.Value != 0)
			.Subscribe(_ => 
			{
				if(SubtractionPoint.Value > 0)
				{
					// One unit moves per frame, so 300 pending points take 300 frames unless the
					// player taps.
					SubtractionPoint.Value--;

					if(Point.Value < 999999999)
					{
						Point.Value++;	
					}

					PointUIManager.Instance.Point.Value = SubtractionPoint.Value;
				}
			})
			.AddTo(this);
		
	}
}
