/*
 * Switches a UI image between happy and angry sprites and plays the matching clip for each.
 * SetNeutral shows the happy sprite without any sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleCat : MonoBehaviour
{
    public Sprite happyImage;
    public Sprite angryImage;

    public AudioClip angrySound;
    public AudioClip happySound;

    AudioSource audioSource;
    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetAngry()
    {
        image.sprite = angryImage;
        audioSource.clip = angrySound;
        audioSource.Play();
    }

    public void SetHappy()
    {
        image.sprite = happyImage;
        audioSource.clip = happySound;
        audioSource.Play();
    }

    public void SetNeutral()
    {
        image.sprite = happyImage;
    }
}
