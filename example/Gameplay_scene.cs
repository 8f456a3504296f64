using System.Reflection;
using Gamestrap;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene as the Unity scene would build it: the camera, the HUD and menu objects, the
/// four prefabs and the scripts, with each reference set as the scene sets it. Nothing is drawn:
/// the camera sees 16 units from top to bottom, on a portrait screen of 1080 by 1920 pixels.
/// </summary>
public class Gameplay_scene {

    public Camera mainCamera;
    public Main_game mainGame;
    public Gameplay_menu_control menu;
    public Sound_player soundPlayer;
    public Sound_output_controller soundOutput;
    public Animation_control animationControl;
    public Save_data_controller saveData;

    public static Gameplay_scene Build() {
        Engine.Reset();
        Gameplay_scene scene = new Gameplay_scene();

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        scene.mainCamera = cameraObject.AddComponent<Camera>();
        scene.mainCamera.orthographicSize = 8;

        // Bars start below the screen and are thrown up into view; coins and hourglasses start
        // above it and fall slowly through. All of them fall away below y = -19.
        GameObject freddo = Item("Freddo", -10, 12, 1, new Vector2(1.4f, 0.7f));
        freddo.AddComponent<Freddo_script>();
        Child(freddo, "Price").AddComponent<TextMesh>();

        GameObject coin = Item("Coin", 10, 1, 0.3f, new Vector2(0.8f, 0.8f));
        Coin_script coinScript = coin.AddComponent<Coin_script>();
        coinScript.coinValue = 0.5f;
        coinScript.coinTextValue = "+50p";
        Child(coin, "Trail").AddComponent<TrailRenderer>();
        Child(coin, "Sparkle").AddComponent<ParticleSystem>().Play();

        GameObject hourGlass = Item("Hourglass", 10, 1, 0.3f, new Vector2(0.8f, 1f));
        Child(hourGlass, "Trail").AddComponent<TrailRenderer>();

        GameObject appearingText = new GameObject("Appearing text");
        appearingText.AddComponent<TextMesh>();
        appearingText.AddComponent<Animation>();

        GameObject audio = new GameObject("Audio");
        GameObject game = new GameObject("Game");
        Main_game main = scene.mainGame = game.AddComponent<Main_game>();
        Gameplay_menu_control menu = scene.menu = game.AddComponent<Gameplay_menu_control>();
        Sound_player sound = scene.soundPlayer = game.AddComponent<Sound_player>();
        Sound_output_controller output = scene.soundOutput = game.AddComponent<Sound_output_controller>();
        Animation_control animations = scene.animationControl = game.AddComponent<Animation_control>();
        scene.saveData = game.AddComponent<Save_data_controller>();
        game.AddComponent<Application_control>();

        main.freddoPrefab = Engine.MakePrefab(freddo);
        main.coinPrefab = Engine.MakePrefab(coin);
        main.hourGlassPrefab = Engine.MakePrefab(hourGlass);
        main.appearingTextPrefab = Engine.MakePrefab(appearingText);
        main.mainCamera = scene.mainCamera;
        main.soundPlayerScript = menu.soundPlayerScript = sound;
        main.animationScript = animations;
        main.gameplayMenuScript = menu;
        main.bgParticles = new GameObject("Background particles").AddComponent<ParticleSystem>();
        SetUnsetFields(main);

        animations.moneyText = main.moneyText.GetComponent<Animation>();
        animations.freddoCountText = main.freddoCountText.GetComponent<Animation>();
        SetUnsetFields(animations);

        menu.pausePanel = new GameObject("Pause panel");
        menu.pausePanel.AddComponent<Animator>();
        menu.mainGameScript = main;
        menu.saveDataScript = scene.saveData;
        menu.playGamesLinkScript = game.AddComponent<Play_Games_Link>();
        menu.playGamesLinkScript.leaderboardId = "total_spend";
        menu.analyticsScript = game.AddComponent<Unity_analytics>();
        menu.soundEffectsToggle = Toggle("Sound effects toggle");
        menu.musicToggle = Toggle("Music toggle");
        SetUnsetFields(menu);
        menu.rateGroup.alpha = 0;
        menu.rateGroup.interactable = menu.rateGroup.blocksRaycasts = false;
        menu.screenshotGroup.alpha = 0;
        main.gameOverPanel = menu.gameOverPanel.gameObject;

        // The music plays on the first source from the start, as Play On Awake would.
        sound.musicSource = output.musicAudioSource = audio.AddComponent<AudioSource>();
        sound.effectsSource = output.soundEffectSource1 = audio.AddComponent<AudioSource>();
        sound.jackpotSource = output.soundEffectSource2 = audio.AddComponent<AudioSource>();
        sound.musicSource.clip = new AudioClip("music");
        sound.musicSource.loop = true;
        sound.musicSource.Play();
        sound.jackpotSource.clip = new AudioClip("jackpot");
        SetUnsetFields(sound);
        return scene;
    }

    /// <summary>
    /// A prefab's body: sprite, box collider, rigidbody and particle system, tagged.
    /// </summary>
    private static GameObject Item(string tag, float y, float mass, float gravityScale, Vector2 size) {
        GameObject item = new GameObject(tag);
        item.tag = tag;
        item.transform.position = new Vector3(0, y, 0);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<BoxCollider2D>().size = size;
        Rigidbody2D body = item.AddComponent<Rigidbody2D>();
        body.mass = mass;
        body.gravityScale = gravityScale;
        item.AddComponent<ParticleSystem>();
        return item;
    }

    private static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static ToggleButtonIcon Toggle(string name) {
        ToggleButtonIcon toggle = new GameObject(name).AddComponent<ToggleButtonIcon>();
        toggle.onIcon = Child(toggle.gameObject, "On icon");
        toggle.offIcon = Child(toggle.gameObject, "Off icon");
        return toggle;
    }

    /// <summary>
    /// Gives each unset Text, Animation and CanvasGroup field of a script a UI object of its own,
    /// named after the field (texts carry the Animation their scripts play on them), and each unset
    /// AudioClip field a clip of that name.
    /// </summary>
    private static void SetUnsetFields(MonoBehaviour script) {
        foreach (FieldInfo field in script.GetType().GetFields()) {
            if (field.GetValue(script) != null) {
                continue;
            }
            if (field.FieldType == typeof(AudioClip)) {
                field.SetValue(script, new AudioClip(field.Name));
            } else if ((field.FieldType == typeof(Text)) || (field.FieldType == typeof(Animation)) || (field.FieldType == typeof(CanvasGroup))) {
                GameObject ui = new GameObject(field.Name);
                Animation animation = ui.AddComponent<Animation>();
                field.SetValue(script, (field.FieldType == typeof(Text)) ? ui.AddComponent<Text>() : (field.FieldType == typeof(CanvasGroup)) ? ui.AddComponent<CanvasGroup>() : animation);
            }
        }
    }
}
