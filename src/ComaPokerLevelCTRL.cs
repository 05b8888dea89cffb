/*
 * Ties an enemy avatar's transparency to the player's credit and plays out the end of a round.
 * Awake finds the MainGame object. Every Update reads its playerCredit, turns it into an alpha and
 * writes that alpha to the UI images or to the sprite renderers, as typeOfAvatarElements selects.
 * Once the alpha reaches zero, the win/lose object lists are toggled, the disintegration effects
 * are advanced and the winning object is shown a second later. When gameOver is true, the same
 * lists are toggled and the losing object is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ComaPokerLevelCTRL : MonoBehaviour
{
    //creditavatar se cambia a sprite o imagen u objeto en la escena.
    public enum TypeOfAvatarElements { UseImages, UseSprites};
    [Space(5)]
    public TypeOfAvatarElements typeOfAvatarElements;

    [Space(5)]
    public UnityEngine.UI.Image[] enemyAvatarImages;
    public SpriteRenderer[] enemyAvatarSprites;

    [Space(5)]
    public float initialMinusPlayerCredit;
    /// <summary>
    /// Copied from MainGame every frame; VPokerDynamicAudioCTRL reads it to pick the music
    /// intensity.
    /// </summary>
    public float currentPlayerCredit;
    float minusPlayerCredit;
    float avatarImageAlphaToRest;
    /// <summary>
    /// Start sets this to 1, but Update recomputes it from the credit on every frame.
    /// </summary>
    public float avatarImageAlphaResult;

    [Space(5)]
    public GameObject winningGo;
    public GameObject losingGo;

    public GameObject[] atWinLoseActiveGos;
    public GameObject[] atWinLoseDeactiveGos;

    [Space(5)]
    public bool gameOver;

    MainGame mainGame;
    _2dxFX_DesintegrationFX[] desintegration2DEffects;

    [Space(5)]
    public UseSpriteFx useSpriteFx = UseSpriteFx.UseIt;
    public enum UseSpriteFx { UseIt = 1, NotUseIt}

    void Awake()
    {
        // Start and Update use mainGame without a null check, so a MainGame object must exist in
        // the scene.
        mainGame = FindObjectOfType<MainGame>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // estreblezco mi valor inicial segun el primer valor de credits en contador de la nueva escena
        initialMinusPlayerCredit = mainGame.playerCredit;
        avatarImageAlphaResult = 1;
    }

    // Update is called once per frame
    void Update()
    {
        currentPlayerCredit = mainGame.playerCredit;
        minusPlayerCredit = mainGame.playerCredit / 100f;

        avatarImageAlphaToRest = 1 - minusPlayerCredit;

        // Works out to 2 - credit / 100: 100 credits give 1 (fully opaque), 150 give 0.5, and 200
        // or more give 0 or less, which ends the round.
        avatarImageAlphaResult = avatarImageAlphaToRest + 1;

        if (typeOfAvatarElements == TypeOfAvatarElements.UseImages)
        {
            // Only the array for the chosen mode is kept; the other one is cleared on every frame.
            enemyAvatarSprites = null;
            enemyAvatarImageDamageAction(avatarImageAlphaResult);

            // This stays true on every later frame while the credit is 200 or more, so the
            // end-of-round steps repeat each frame.
            if (avatarImageAlphaResult <= 0)
            {
                AtWinLoseActiveDeactiveGosAction();
                DesintegrationEffectAction();
            }
        }

        else if (typeOfAvatarElements == TypeOfAvatarElements.UseSprites)
        {
            enemyAvatarImages = null;
            // this variable was added to assign the 1 value which does not erased other
            // fx values and cause blinking
            if (avatarImageAlphaResult >= 1)
            {
                enemyAvatarSpritesDamageAction(1);
            }

            else
            {
                enemyAvatarSpritesDamageAction(avatarImageAlphaResult);

                if (avatarImageAlphaResult <= 0)
                {
                    AtWinLoseActiveDeactiveGosAction();
                    DesintegrationEffectAction();
                }
            }
        }

        if (gameOver)
        {

            AtWinLoseActiveDeactiveGosAction();
            ActiveLosingElements();
        }
    }

    void enemyAvatarImageDamageAction(float hp)
    {
        // Only alpha is replaced; each element keeps its RGB values.
        for(int i = 0; i < enemyAvatarImages.Length; i++)
        {
            Color newColor = enemyAvatarImages[i].color;
            newColor.a = hp;

            enemyAvatarImages[i].color = newColor;
        }
    }

    void enemyAvatarSpritesDamageAction(float hp)
    {
        for (int i = 0; i < enemyAvatarSprites.Length; i++)
        {
            Color newColor = enemyAvatarSprites[i].color;
            newColor.a = hp;

            enemyAvatarSprites[i].color = newColor;
        }
    }

    void AvatarGhostFx()
    {
        _2dxFX_Ghost _ghostFx = FindObjectOfType<_2dxFX_Ghost>();
    }

    void DesintegrationEffectAction()
    {
        // Each call searches the whole scene for active disintegration effects, not just those on
        // the avatar.
        desintegration2DEffects = FindObjectsOfType<_2dxFX_DesintegrationFX>();

        foreach (_2dxFX_DesintegrationFX desintegrationFx_Item in desintegration2DEffects)
        {
            // Rises by 1 per second of frame time while calls come every frame, and is held at 1
            // once it gets there.
            desintegrationFx_Item.Desintegration += 1 * Time.deltaTime;

            if (desintegrationFx_Item.Desintegration >= 1)
            {
                desintegrationFx_Item.Desintegration = 1;
            }
        }

        // Each call queues its own invoke, so a new one is queued every frame while the round-end
        // condition holds; the first fires one second after the alpha first reaches zero.
        Invoke("ActiveWinningElmennts", 1);
    }

    void ActiveWinningElmennts()
    {
        winningGo.SetActive(true);
    }

    void ActiveLosingElements()
    {
        losingGo.SetActive(true);
    }

    void AtWinLoseActiveDeactiveGosAction()
    {
        // A null list is skipped, and an empty array runs no iterations.
        if (atWinLoseActiveGos != null)
        {
            foreach(GameObject go in atWinLoseActiveGos)
            {
                go.SetActive(true);
            }
        }

        if(atWinLoseDeactiveGos != null)
        {
            foreach(GameObject go in atWinLoseDeactiveGos)
            {
                go.SetActive(false);
            }
        }
    }
}
