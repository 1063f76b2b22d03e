/*
 * Runs an enemy's scripted wave behaviour frame by frame. Each unpaused frame, it first checks
 * whether AdventureManager_Fix's wave or stage differs from its own. On a change, it resets the
 * frame counter and destroys the bullet pool object and the current bullet-hell object. It then
 * calls the abstract WaveN method that matches the current wave and advances the counter.
 * Subclasses implement the six wave methods and can time events from _Flame and the screen corners
 * computed in Start.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public abstract class EnemyBase : MonoBehaviour
{
    public abstract void Wave1();
    public abstract void Wave2();
    public abstract void Wave3();
    public abstract void Wave4();
    public abstract void Wave5();
    public abstract void Wave6();

    public int Stage = 1;
    public int Wave = 1;
    protected int _Flame;
    protected bool initWave1;
    protected bool initWave2;
    protected bool initWave3;
    protected bool initWave4;
    protected bool initWave5;
    protected bool initWave6;

    protected Vector3 lb;
    protected Vector3 rt;
    protected Vector3 lt;
    protected Vector3 rb;

    /// <summary>
    /// A static field, so a single reference is shared by every enemy instance.
    /// </summary>
    public static GameObject CurrentBulletHellObject;

    public void Start()
    {
        // Converts viewport corners (0,0) and (1,1) to world space; the other two corners are
        // assembled from their coordinates.
        lb = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        rt = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
        lt = new Vector3(lb.x, rt.y, lb.z);
        rb = new Vector3(rt.x, lb.y, rt.z);

        // Frames with timeScale at 0 are skipped, so pausing freezes wave logic and the frame
        // counter alike.
        this.UpdateAsObservable().Where(_ => Time.timeScale > 0).Subscribe(x =>
        {
            if(Wave != AdventureManager_Fix.Instance.Wave || Stage != AdventureManager_Fix.Instance.Stage)
            {
                // The counter is reset before dispatch and incremented after it, so the first wave
                // call after a change sees _Flame = 0.
                _Flame = 0;

                Destroy(UbhObjectPool.Instance.gameObject);

                if(CurrentBulletHellObject != null)
                {
                    Destroy(CurrentBulletHellObject);
                }

                Wave = AdventureManager_Fix.Instance.Wave;
            }

            // Wave values outside 1–6 call no method, but _Flame still advances.
            switch (AdventureManager_Fix.Instance.Wave)
            {
                case 1:
                    Wave1();
                    break;
                case 2:
                    Wave2();
                    break;
                case 3:
                    Wave3();
                    break;
                case 4:
                    Wave4();
                    break;
                case 5:
                    Wave5();
                    break;
                case 6:
                    Wave6();
                    break;
            }
            _Flame++;
        });
    }
}
