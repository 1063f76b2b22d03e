// The host's part of the animator controllers (Unity's .controller/.anim files are not in the project):
// only what the scripts rely on. Each gets the Animator's Play() as OnStatePlayed(state).
using UnityEngine;
using UnityEngine.UI;

/// HUDUI: the story fader is opaque and catches taps while IsAdventure is set and IsMenu is not.
public class HudAnimation : MonoBehaviour
{
    void Update()
    {
        var animator = GetComponent<Animator>();
        var fader = transform.Find("ScreenFader").GetComponent<Image>();
        bool story = animator.GetBool("IsAdventure") && !animator.GetBool("IsMenu");
        fader.color = new Color(0, 0, 0, story ? 1 : 0);
        fader.raycastTarget = story;
    }
}

/// Bomb: "Hero_Bomb" sweeps the bomb's collider from the bottom of the screen to the top in about a second.
public class BombAnimation : MonoBehaviour
{
    const int Frames = 30;
    int _Frame = -1;

    void OnStatePlayed(string state)
    {
        _Frame = state == "Hero_Bomb" ? 0 : -1;
        GetComponent<BoxCollider2D>().enabled = _Frame == 0;
        transform.localPosition = Vector3.zero;
    }

    void Update()
    {
        if (_Frame < 0)
        {
            return;
        }
        transform.position = new Vector3(0, -3.2f + 6.4f * _Frame / Frames, 0);
        if (++_Frame > Frames)
        {
            OnStatePlayed("Empty");
        }
    }
}

/// Laser: "Fire" ends with its OnEvent animation event.
public class LaserAnimation : MonoBehaviour
{
    const int Frames = 20;
    int _Left;

    void OnStatePlayed(string state)
    {
        if (state == "Fire")
        {
            _Left = Frames;
        }
    }

    void Update()
    {
        if (_Left > 0 && Time.timeScale > 0 && --_Left == 0)
        {
            SendMessage("OnEvent", 0);
        }
    }
}
