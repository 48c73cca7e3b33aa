/*
 * Exposes the chill and aggro music sources through a static instance set in Awake;
 * PlayerController switches between them.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance;
    private void Awake()
    {
        instance = this;
    }

    public AudioSource chill;
    public AudioSource aggro;
}
