// Stand-in for the game's own GameController and AudioClipsTromb: the fields and methods that the
// plug-in's patches use. A note starts and stops the note sound; the game's logic is not here.
using UnityEngine;

public class AudioClipsTromb : MonoBehaviour
{
    public AudioClip[] tclips;
}

public class GameController : MonoBehaviour
{
    public float[] notelinepos;
    public GameObject pointer;
    public AudioSource currentnotesound;
    public AudioClipsTromb trombclips;
    public bool noteplaying;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void playNote()
    {
        noteplaying = true;
        currentnotesound.Play();
    }

    private void stopNote()
    {
        noteplaying = false;
        currentnotesound.Stop();
    }
}
