/*
 * Plays one randomly chosen repair sound once, when the object starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sparkle : MonoBehaviour
{
    AudioSource audioSource;
    public List<AudioClip> repairSounds;
    void Start()
    {
        PlayRandomRepairSound();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void Awake()
    {
        // Awake runs before Start, so the AudioSource is cached before the sound plays.
        audioSource = GetComponent<AudioSource>();
    }
    private void PlayRandomRepairSound()
    {
        if (repairSounds.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so three clips give an index from 0
            // to 2.
            audioSource.clip = repairSounds[Random.Range(0, repairSounds.Count)];
            audioSource.Play();
        }
    }
}
