using UnityEngine;

/// <summary>
/// シングルトンパターンのジェネリックスの記法による実装
/// </summary>
public class SingletonManager<T> : MonoBehaviour where T : MonoBehaviour{

	/// <summary>
	/// Tのインスタンス
	/// </summary>
	private static T _Instance;

	/// <summary>
	/// Tのプロパティ
	/// </summary>
	public static T Instance 
	{
		// The instance is found lazily in the scene and cached. It is null if none exists, and it
		// is searched again once the cached object is destroyed.
		get{
			// _Instanceがnullならば、
			if(SingletonManager<T>._Instance == null){
				// シーンから探す
				SingletonManager<T>._Instance = (T)FindObjectOfType(typeof(T));
			}
			return SingletonManager<T>._Instance;
		}
	}

}
