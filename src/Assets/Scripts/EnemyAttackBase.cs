/*
 * An enemy projectile or hazard that carries its damage, ecstasy amount and collision mode. It
 * destroys itself when disabled, or when it leaves the view on the side chosen by DestroyMode.
 * Subclasses can override the virtual hooks.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class EnemyAttackBase : MonoBehaviour
{
    public AttackType AttackType = default;
    public DestroyMode DestroyMode = default;
    public long Damage = 1;
    public long Ecstasy = 1;

    public CollisionType CollisionType = CollisionType.STAY;

    public virtual void Start()
    {
        // Disabling the object destroys it, so it cannot be deactivated and reused later.
        this.OnDisableAsObservable().Subscribe(_ => Destroy(this.gameObject));
    }

    public virtual void OnBecameInvisible()
    {
        switch (DestroyMode)
        {
            case DestroyMode.BOTH:
                Destroy(this.gameObject);
                break;
            case DestroyMode.UPPER:
                // UPPER removes the object only when it is above world y = 0, so leaving through
                // the lower half keeps it alive.
                if(transform.position.y > 0)
                {
                    Destroy(this.gameObject);
                }
                break;
            case DestroyMode.DOWNER:
                if (transform.position.y < 0)
                {
                    Destroy(this.gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// An empty hook for subclasses to react to an int parameter.
    /// </summary>
    public virtual void OnEvent(int param)
    {

    }
}
