/*
 * Holds inspector-assigned AudioClip references, with numbered variants for each sound group, and
 * has no logic of its own. Nothing here plays the clips; other code reads these fields.
 */
using UnityEngine;

public class CV : MonoBehaviour
{
    /// <summary>
    /// Any slot left unassigned in the inspector stays null.
    /// </summary>
    public AudioClip Ecstacy;
    public AudioClip Ecstacy2;
    public AudioClip Ecstacy3;
    public AudioClip Ecstacy4;
    public AudioClip Ecstacy5;
    public AudioClip Ecstacy6;
    public AudioClip Ecstacy7;
    public AudioClip Ecstacy8;
    public AudioClip Ecstacy9;
    public AudioClip EcstasyMax;
    public AudioClip EcstasyMax2;
    public AudioClip EcstasyMax3;
    public AudioClip Damage;
    public AudioClip Damage2;
    public AudioClip Damage3;
    public AudioClip Fire;
    public AudioClip Fire2;
    public AudioClip Ice;
    public AudioClip Ice2;
    public AudioClip Electric;
    public AudioClip Electric2;
    public AudioClip Arrow;
    public AudioClip Bomb;
    public AudioClip Bomb2;
    public AudioClip Bomb3;
    public AudioClip Dead;
    public AudioClip Dead2;
    public AudioClip Dead3;
}
