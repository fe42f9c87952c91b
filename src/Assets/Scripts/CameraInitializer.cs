/*
 * On enable, clears the same object's CinemachineConfiner2D cache at the end of that frame, if a
 * confiner exists, so it rebuilds its bounds.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class CameraInitializer : MonoBehaviour
{
    void OnEnable()
    {
        CinemachineConfiner2D confiner = GetComponent<CinemachineConfiner2D>();
        if (confiner != null)
        {
            StartCoroutine(InvalidateConfinerCache(confiner));
        }
    }

    IEnumerator InvalidateConfinerCache(CinemachineConfiner2D confiner)
    {
        yield return new WaitForEndOfFrame();
        confiner.InvalidateCache();
    }
}
