/*
 * Records whether the static CameraStartSequence.usedStartSequence event has fired and exposes the
 * flag through GetStarted.
 */
using UnityEngine;

public class StartSequenceListener : MonoBehaviour
{
    bool started = false;

    void Start()
    {
        CameraStartSequence.usedStartSequence += StartedGame;
    }

    void OnDestroy()
    {
        CameraStartSequence.usedStartSequence -= StartedGame;
    }

    public bool GetStarted()
    {
        return started;
    }

    private void StartedGame()
    {
        started = true;
    }
}
