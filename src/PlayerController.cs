/*
 * Holds the player's state for one game scene through a static instance: HP shown as a yarn bar,
 * the held tool and cursor image, the squirt bottle's charges and refill, the list of open holes,
 * and a static score. Holes and cats call in through OnNewHole, OnRemoveHole, TrySquirt and
 * HasToolType, while world tools and the water station call EquipWorldTool and DropCurrentTool. HP
 * changes swap between the chill and aggro music, and HP reaching zero loads the game over scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public int maxHP = 10;
    [HideInInspector]
    public int currentHP;

    public static int score;

    public static PlayerController instance;

    public GameObject healthYarn;
    RectTransform healthTransform;

    int startWidth = 530;
    int currWidth = 530;
    int healthNuggetSize = 10;

    public Slider waterSlider;

    public ToolData currentTool;
    public MouseFollow mouseFollowCursor;

    Camera mainCam;
    LayerMask clickMask;

    [HideInInspector]
    public List<Hole> activeHoles;
    int currentSquirts;
    public int maxSquirts;
    public float squirtRechargeTime;

    [HideInInspector]
    public bool bSquirtRecharging;

    float squirtTimer;

    [Header("Sounds")]
    public List<AudioClip> squirts = new List<AudioClip>();
    public AudioClip BubbbleFill;
    public AudioClip BubbleMax;
    AudioSource audioSource;
    bool soundPlayingFill;

    private void Awake()
    {
        instance = this;
        // score is static, so it is reset here when the player wakes and stays readable after the
        // game over scene loads.
        score = 0;
        currentHP = maxHP;
        mainCam = Camera.main;

        // The mask covers every layer except ClickableGameObjects.
        clickMask = ~LayerMask.GetMask("ClickableGameObjects");

        activeHoles = new List<Hole>();
        audioSource = GetComponent<AudioSource>();

        healthTransform = healthYarn.GetComponent<RectTransform>();

        // This is the bar width per HP point, using integer division; e.g. 530 / 10 gives 53.
        healthNuggetSize = startWidth / maxHP;

        SetSquirts(maxSquirts);
    }
    void Start()
    {
        SetCursorImage();
        AudioListener.volume = 0.3f;
    }

    void SquirtSound()
    {
        if (squirts.Count > 0)
        {
            audioSource.clip = squirts[Random.Range(0, squirts.Count)];
            audioSource.Play();
        }
    }

    void BubbleFillingSound()
    {
        audioSource.clip = BubbbleFill;
        audioSource.Play();
    }

    void BubbleMaxSound()
    {
        audioSource.clip = BubbleMax;
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        HandleInput();

        if (bSquirtRecharging)
        {
            // Refill ends once the bottle is full, with the max sound. Otherwise the fill sound
            // starts once, and it won't play again until the bottle is picked up.
            if(currentSquirts == maxSquirts)
            {
                BubbleMaxSound();
                bSquirtRecharging = false;
            }else if (!soundPlayingFill)
            {
                BubbleFillingSound();
                soundPlayingFill = true;
            }

            squirtTimer += Time.deltaTime;
            // The flag is rechecked because the branch above may just have ended the refill. The
            // timer keeps its remainder, so one charge is added per squirtRechargeTime seconds.
            if (bSquirtRecharging && squirtTimer > squirtRechargeTime)
            {
                SetSquirts(currentSquirts+1);
                squirtTimer -= squirtRechargeTime;
            }
        }
    }

    void HandleInput()
    {
    }

    void SetSquirts(int amount)
    {
        currentSquirts = amount;
        // The float cast avoids integer division; e.g. 3 of 5 charges show as 0.6.
        waterSlider.value = ((float)currentSquirts / maxSquirts);
    }

    public void ChangePlayerHP(int amount)
    {
        // HP is not clamped, so it can exceed maxHP or go below zero.
        currentHP += amount;
        if(currentHP <= 0)
        {
            Ded();
        }
        
        UpdateHealthBar(amount);
        var musicController = MusicController.instance;

        // A loss that leaves HP at 3 or less switches to aggro, and a gain to 5 or more switches
        // back to chill. The track time carries over so the music continues from the same point,
        // and at HP 4 the current track keeps playing.
        if (amount < 0 && currentHP <= 3 && musicController.chill.isPlaying)
        {
            var time = 0.0f;
            if (musicController.chill.isPlaying)
            {
                time = musicController.chill.time;
            }
            musicController.chill.Stop();
            musicController.aggro.time = time;
            musicController.aggro.Play();
        }else if (amount > 0 && currentHP >= 5 && musicController.aggro.isPlaying)
        {
            var time = 0.0f;
            if (musicController.aggro.isPlaying)
            {
                time = musicController.aggro.time;
            }
            musicController.aggro.Stop();
            musicController.chill.time = time;
            musicController.chill.Play();
        }
    }

    void UpdateHealthBar(int change)
    {
        // For example, losing 1 HP at 53 per point narrows the bar from 530 to 477; the height
        // stays 75.
        currWidth += change*healthNuggetSize;
        healthTransform.sizeDelta = new Vector2(currWidth, 75);
    }


    public void Ded()
    {
        SceneManager.LoadScene(2);
    }

    public void OnNewHole(Hole hole)
    {
        activeHoles.Add(hole);
        ChangePlayerHP(-1);
    }

    public void OnRemoveHole(Hole hole)
    {
        activeHoles.Remove(hole);
        ChangePlayerHP(1);
    }

    public bool HasToolType(ToolType toolType)
    {
        // Unity's bool conversion treats a null or destroyed tool as no tool.
        return(currentTool && currentTool.toolType == toolType);
    }

    public void DropCurrentTool(Vector3 pos)
    {
        if (currentTool)
        {
            Instantiate(currentTool.worldTool, pos, Quaternion.identity);
            // Dropping the bottle within 2 units of the first WaterStation found starts a refill.
            if (currentTool.toolType == ToolType.SquirtBottle && Vector3.Distance(FindObjectOfType<WaterStation>().transform.position, pos) <= 2)
            {
                bSquirtRecharging = true;
            }

            currentTool = null;
        }

        SetCursorImage();
    }

    public void TrySquirt(Cat cat)
    {
        // With no charges the click does nothing. Each squirt costs one charge and deals 1 damage.
        if(currentSquirts != 0)
        {
            cat.TakeDamage(1);
            SquirtSound();
            SetSquirts(currentSquirts - 1);
        }
    }

    public void EquipWorldTool(WorldTool newTool)
    {
        // The held tool is dropped at the picked-up tool's position, so the two tools trade
        // places.
        DropCurrentTool(newTool.transform.position);

        currentTool = newTool.toolData;
        Destroy(newTool.gameObject);

        SetCursorImage();

        // Picking the bottle back up ends any refill and re-arms the fill sound for the next one.
        if (HasToolType(ToolType.SquirtBottle))
        {
            bSquirtRecharging = false;
            soundPlayingFill = false;
            audioSource.Stop();
        }
    }

    void SetCursorImage()
    {
        if (currentTool)
        {
            // With a tool held, the system cursor is hidden and the follower shows the tool
            // sprite; without one, the system cursor returns.
            mouseFollowCursor.gameObject.SetActive(true);
            mouseFollowCursor.SetNewTool(currentTool);
            Cursor.visible = false;
        }
        else
        {
            mouseFollowCursor.gameObject.SetActive(false);
            Cursor.visible = true;
        }
    }
}
