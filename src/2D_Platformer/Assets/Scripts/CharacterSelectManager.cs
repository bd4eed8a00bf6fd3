/*
 * Drives a three-character picker: an arrow sits over the chosen sprite, which fades to white
 * while the other two fade to _spriteFadeOutColor, and each change is stored under
 * "player_SpriteIndex". Start caches the three Image components and reads the stored index before
 * Update uses them. OnArrowClick moves both the index and the arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterSelectManager : MonoBehaviour {

    private int CurrentArrowIndex;
    private float _colorFadeSpeed;
    public float IndexZeroPosX;
    public float IndexOnePosX;
    public float IndexTwoPosX;
    public Image ArrowImage;
    public Transform[] PlayerSprites;
    public Color _spriteFadeOutColor;
    private Image spriteZeroImage;
    private Image spriteOneImage;
    private Image spriteTwoImage;

	// Use this for initialization
	private void Start () {
        _colorFadeSpeed = 1.5f;
        // Ensures the key exists, defaulting to 1, before GetInt below reads it.
        CreatePlayerPref();
        // PlayerSprites needs at least three elements, each with an Image.
        spriteZeroImage = PlayerSprites[0].GetComponent<Image>();
        spriteOneImage = PlayerSprites[1].GetComponent<Image>();
        spriteTwoImage = PlayerSprites[2].GetComponent<Image>();
        CurrentArrowIndex = PlayerPrefs.GetInt("player_SpriteIndex");
        // Direction 0 keeps the index but still parents the arrow to the stored sprite and saves
        // the index again.
        OnArrowClick(0);
	}
	
	// Update is called once per frame
	private void Update ()
    {
        // Adds sin(7.5 × Time.time) to the arrow's local y each frame, so it bobs around the spot
        // OnArrowClick set; the step is per frame rather than scaled by deltaTime.
        ArrowImage.rectTransform.localPosition = new Vector2(ArrowImage.rectTransform.localPosition.x,ArrowImage.rectTransform.localPosition.y + (Mathf.Sin(7.5f * Time.time)));

        // Lerping by speed × deltaTime closes a fraction of the remaining gap each frame, so fades
        // slow down as colors near their targets.
        if (CurrentArrowIndex == 0)
        {
            spriteZeroImage.color = Color.Lerp(spriteZeroImage.color, Color.white, _colorFadeSpeed * Time.deltaTime);
            spriteOneImage.color = Color.Lerp(spriteOneImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
            spriteTwoImage.color = Color.Lerp(spriteTwoImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
        }

        if (CurrentArrowIndex == 1)
        {
            spriteOneImage.color = Color.Lerp(spriteOneImage.color, Color.white, _colorFadeSpeed * Time.deltaTime);
            spriteZeroImage.color = Color.Lerp(spriteZeroImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
            spriteTwoImage.color = Color.Lerp(spriteTwoImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
        }

        if (CurrentArrowIndex == 2)
        {
            spriteTwoImage.color = Color.Lerp(spriteTwoImage.color, Color.white, _colorFadeSpeed * Time.deltaTime);
            spriteZeroImage.color = Color.Lerp(spriteZeroImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
            spriteOneImage.color = Color.Lerp(spriteOneImage.color, _spriteFadeOutColor, _colorFadeSpeed * Time.deltaTime);
        }


    }
    private void CreatePlayerPref()
    {
        if (!PlayerPrefs.HasKey("player_SpriteIndex"))
        {
            PlayerPrefs.SetInt("player_SpriteIndex", 1);
        }
    }
    /// <summary>
    /// 1 steps right and wraps 2 to 0, -1 steps left and wraps 0 to 2, and any other value keeps
    /// the index.
    /// </summary>
    public void OnArrowClick(int _dir)
    {
        if (_dir == 1)
        {
            if (CurrentArrowIndex != 2)
            {
                CurrentArrowIndex++;
            }
            else
            {
                CurrentArrowIndex = 0;
            }
        }
        if (_dir == -1)
        {
            if (CurrentArrowIndex != 0)
            {
                CurrentArrowIndex--;
            }
            else
            {
                CurrentArrowIndex = 2;
            }
        }

        if (CurrentArrowIndex == 0)
        {
            // Reparenting lets the arrow move with the chosen sprite; (0, 85) places it 85 units
            // up in that sprite's local space.
            ArrowImage.rectTransform.SetParent(PlayerSprites[0].transform);
            ArrowImage.rectTransform.localPosition = new Vector3(0, 85);
        }

        if (CurrentArrowIndex == 1)
        {
            ArrowImage.rectTransform.SetParent(PlayerSprites[1].transform);
            ArrowImage.rectTransform.localPosition = new Vector3(0, 85);
        }

        if (CurrentArrowIndex == 2)
        {
            ArrowImage.rectTransform.SetParent(PlayerSprites[2].transform);
            ArrowImage.rectTransform.localPosition = new Vector3(0, 85);
        }

        PlayerPrefs.SetInt("player_SpriteIndex", CurrentArrowIndex);
    }
    public void LoadLevel(string _name)
    {
        SceneManager.LoadScene(_name);
    }
}
