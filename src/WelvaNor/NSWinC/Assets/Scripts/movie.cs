/*
 * Plays "package.mp4" full-screen on black, skippable by input, calling OnStarted first. Update
 * separately counts frames and calls OnFinished every 376 frames, then resets the count; no
 * playback signal drives this callback.
 */
using UnityEngine;

public class Movie : MonoBehaviour
{
    public OnPlayerStatusChange OnStarted;
    public OnPlayerStatusChange OnFinished;
    // Use this for initialization
    private int count;
    void Start()
    {
        Play();
    }
    public void Play()
    {
        if (OnStarted != null)
        {
            OnStarted();
        }
        Handheld.PlayFullScreenMovie("package.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
    }
    // Update is called once per frame
    void Update()
    {
        count++;
        if (count >= 376) {
            if (OnFinished != null)
            {
                OnFinished();
            }
            count = 0;
        }
    }
}
