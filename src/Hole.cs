/*
 * A tear the player mends by holding the mouse on it with the sewing needle. Holding builds up a
 * repair timer, while releasing or leaving lets it decay, and passing timeToFullyRepair destroys
 * the hole after a short effect. Sprites step through spriteStates as the timer crosses equal
 * chunks of the repair time. Each hole registers with PlayerController on Start, costing one
 * player HP, and unregisters when repaired, restoring one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Hole : MonoBehaviour
{
    public float decayMultiplier;
    public float timeToFullyRepair;
    private float currentTimer;
    public Slider repairSlider;

    bool bRepairing;
    public List<Sprite> spriteStates;
    public SpriteRenderer spriteRenderer;

    Transform holeTransform;

    AudioSource audioSource;

    float visualChunk;
    float lastChunk;
    int currentChunkSprite;

    public GameObject postFX;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        holeTransform = GetComponent<Transform>();
        audioSource = GetComponent<AudioSource>();

        // Repair time is split into one chunk per sprite; e.g. 3 seconds and 4 sprites give 0.75s
        // chunks. lastChunk is the timer value at which the next sprite appears.
        visualChunk = timeToFullyRepair / spriteStates.Count;
        lastChunk = visualChunk;
    }

    private void Start()
    {
        // The int overload gives a whole-degree angle from 0 to 359 to vary each hole's look.
        float rand = UnityEngine.Random.Range(0, 360);
        holeTransform.transform.Rotate(new Vector3(0, 0, rand));

        // This relies on PlayerController.instance having been set in its Awake.
        PlayerController.instance.OnNewHole(this);
    }

    void PlayMend()
    {
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (bRepairing)
        {
            currentTimer += Time.deltaTime;
            if (currentTimer > timeToFullyRepair)
            {
                PlayerController.instance.OnRemoveHole(this);

                // The effect is scheduled for destruction after half a second, separately from
                // this hole.
                Destroy(Instantiate(postFX, transform.position, Quaternion.identity), .5f);

                Destroy(gameObject);
            }else if (currentTimer > lastChunk)
            {
                // At most one sprite step happens per frame, and never past the last sprite.
                if (currentChunkSprite < spriteStates.Count-1)
                {
                    UpdateVisualIncrease();
                }
            }
        }
        else
        {
            if(currentTimer > 0)
            {
                // Decay runs decayMultiplier times as fast as real time and stops at zero.
                currentTimer = Mathf.Max(0, currentTimer - (decayMultiplier * Time.deltaTime));
                // The sprite steps back when the timer drops below the start of the current chunk;
                // e.g. with 0.75s chunks, sprite 2 has lastChunk 2.25 and steps back below 1.5.
                if (currentTimer < lastChunk - visualChunk)
                {
                    if(currentChunkSprite != 0)
                    {
                        UpdateVisualDecrease();
                    }
                }
            }
        }
    }

    void UpdateVisualIncrease()
    {
        lastChunk += visualChunk;
        currentChunkSprite++;

        spriteRenderer.sprite = spriteStates[currentChunkSprite];

    }

    void UpdateVisualDecrease()
    {
        lastChunk -= visualChunk;
        currentChunkSprite--;

        spriteRenderer.sprite = spriteStates[currentChunkSprite];
    }

    private void OnMouseDown()
    {
        if (PlayerController.instance.HasToolType(ToolType.SewingNeedle))
        {
            PlayMend();
            // Once started, repair continues until the mouse is released or leaves, even if the
            // tool changes in the meantime.
            bRepairing = true;
        }
    }

    void StopRepairing()
    {
        bRepairing = false;
        audioSource.Stop();
    }

    private void OnMouseUp()
    {
        if (bRepairing)
        {
            StopRepairing();
        }
    }

    /// <summary>
    /// Dragging off the hole also stops repair, so the cursor must stay on it.
    /// </summary>
    private void OnMouseExit()
    {
        if (bRepairing)
        {
            StopRepairing();
        }
    }
}
