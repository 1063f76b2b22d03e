// Stand-in for UniBulletHell's UbhUtil (UBH not available here): waits in scaled game time.
using System.Collections;
using UnityEngine;

public static class UbhUtil
{
    public static IEnumerator WaitForSeconds(float seconds)
    {
        float elapsed = 0f;
        while (elapsed < seconds)
        {
            yield return null;
            elapsed += Time.deltaTime;
        }
    }
}
