using UnityEngine;

/// <summary>
/// Plays the intro movie with its audio and loads StartScreen once the movie stops playing.
/// </summary>
public class MovieScript : MonoBehaviour
{
    public MovieTexture movie;

    private AudioSource audio;
    // Use this for initialization
    void Start()
    {
        GetComponent<UnityEngine.UI.RawImage>().texture = movie;
        audio = GetComponent<AudioSource>();
        audio.clip = movie.audioClip;
        movie.Play();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!movie.isPlaying)
        {
            Application.LoadLevel("StartScreen");
        }
    }
}
