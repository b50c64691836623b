// The Helix scene: the tower (turned by a one-finger drag) whose rings BlockGenerator and MeshGenerator build from the part
// prefab, the ball with its skins, the following camera, the level bar, music, the win, lose and second-chance windows,
// the ball select screen, and a small rewarded-video controller that holds the coins.
using UnityEngine;

public static partial class Scenes
{
    static void BuildHelix()
    {
        // The UI camera is not needed here.
        Camera cam = Cameras(out GameObject uiRoot, out _);
        // The camera sits above and behind the tower, tilted 20 degrees down.
        cam.transform.position = new Vector3(0f, 3f, -6f);
        cam.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
        cam.gameObject.AddComponent<HelixCamera>();
        // The exit button is kept so it can be listed with the game UI in the select screen's
        // gameObjs.
        GameObject back = MiniGameExit(uiRoot).gameObject;

        var world = Kit.Node("Helix");
        var gen = Kit.Node("Generators", world);
        var mg = gen.AddComponent<MeshGenerator>();
        mg.partHeight = 0.2f;
        // The part prefab holds its own components, and HelixPart is pointed at each one.
        var part = mg.partPrefab = Kit.Prefab("Part");
        part.AddComponent<MeshFilter>();
        var hp = part.AddComponent<HelixPart>();
        hp.mr = part.AddComponent<MeshRenderer>();
        hp.mc = part.AddComponent<MeshCollider>();
        hp.rb = part.AddComponent<Rigidbody>();
        // Physics does not move a kinematic body.
        hp.rb.isKinematic = true;
        hp.vecForceMin = new Vector3(-50f, 100f, 150f);
        hp.vecForceMax = new Vector3(50f, 200f, 300f);
        hp.destroyAlpha = 0.3f;
        var bg = gen.AddComponent<BlockGenerator>();
        // Host.Describe reports part lengths with a fixed factor of 10 degrees, the same as this
        // value, so the two must change together.
        bg.anglePerUnit = 10f;
        // The entries are ordered Empty, Normal, Death. Only the Empty entry has no material.
        bg.typePart_Properties = new[]
        {
            new BlockGenerator.TypePartProperties { typePart = TypePart.Empty },
            new BlockGenerator.TypePartProperties { typePart = TypePart.Normal, material = Kit.Material("Part") },
            new BlockGenerator.TypePartProperties { typePart = TypePart.Death, material = Kit.Material("Death") },
        };
        var cs = gen.AddComponent<ColorsSettings>();
        cs.colorSettings = new ColorsSettings.ColorSetting[4];
        for (int i = 0; i < 4; i++)
            cs.colorSettings[i] = new ColorsSettings.ColorSetting { partColor = Palette[i + 1], deathColor = Color.red, cylinderColor = Palette[i + 5] };
        cs.basicTransparentMaterial = Kit.Material("Transparent");

        var tower = Kit.Node("Tower", world);
        var cyl = Kit.Node("Cylinder", tower);
        cyl.AddComponent<MeshFilter>();
        cs.cylinderRenderer = cyl.AddComponent<MeshRenderer>();
        cs.cylinderRenderer.sharedMaterial = Kit.Material("Pole");

        var ballGo = Kit.Node("Ball", world, new Vector3(0f, 1.2f, -0.75f));
        var ball = ballGo.AddComponent<HelixBall>();
        ball.radius = 0.15f;
        ball.immortalEffect = Kit.Node("Fire", ballGo, false);
        ball.blotPrefab = Kit.Prefab("Blot");
        ball.blotPrefab.AddComponent<MeshFilter>();
        ball.blotPrefab.AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("Blot");
        var skins = new GameObject[4];
        for (int i = 0; i < skins.Length; i++)
        {
            // Only skin 0 starts shown.
            skins[i] = Kit.Node("Skin " + i, ballGo, i == 0);
            skins[i].AddComponent<MeshFilter>();
            // Skins use Palette 2–5.
            skins[i].AddComponent<MeshRenderer>().sharedMaterial = Kit.Material("Ball " + i, Palette[i + 2]);
        }

        var hg = Kit.Node("HelixGame").AddComponent<HelixGame>();
        hg.helixGameObj = world;
        hg.distanceBetweenBlocks = 2.5f;
        hg.cylinder = cyl.transform;
        hg.rotateObject = tower.transform;
        // 1 px of drag turns the tower 0.5 degrees at 30 frames a second; a frame turns it at most a full turn.
        hg.rotateSpeed = 10800f;
        hg.maxRotateSpeed = 10800f;
        hg.ball = ball;
        // This offset has the same size as the ball's radius of 0.15.
        hg.offsetCheckHeight = -0.15f;
        hg.musicAudioSource = Kit.Add<AudioSource>(world, "Music");
        hg.musicAudioSource.loop = true;
        // Each 2-second clip holds 88200 samples.
        hg.musicClips = new[] { Kit.Clip("helix_music1", 2f), Kit.Clip("helix_music2", 2f) };
        hg.soundThrowBlock = HelixSound(hg.gameObject, "ThrowBlock");
        hg.soundImmortalBallDestroy = HelixSound(hg.gameObject, "ImmortalDestroy");
        hg.soundWin = HelixSound(hg.gameObject, "Win");
        var fireworks = Kit.Node("Fireworks", world);
        hg.fireworksParticles = new ParticleSystem[2];
        for (int i = 0; i < 2; i++)
        {
            var fw = Kit.Node("Firework " + i, fireworks);
            // Each firework gets a renderer and a ParticleNoTimeScale next to its ParticleSystem.
            hg.fireworksParticles[i] = fw.AddComponent<ParticleSystem>();
            fw.AddComponent<ParticleSystemRenderer>();
            fw.AddComponent<ParticleNoTimeScale>();
        }

        var ui = hg.helixGameObjUI = Kit.Node("Game", uiRoot);
        hg.progressBar = Kit.Sprite2D(ui, "Progress", Kit.Sprite("helix_bar"));
        hg.spriteCurLevel = Kit.Sprite2D(ui, "CurLevel", Kit.Sprite("helix_level_done"));
        hg.spriteNextLevel = Kit.Sprite2D(ui, "NextLevel", Kit.Sprite("helix_level_next"));
        hg.labelCurLevel = Kit.Label(hg.spriteCurLevel.gameObject, "Label");
        hg.labelNextLevel = Kit.Label(hg.spriteNextLevel.gameObject, "Label");
        hg.rewardsParent = Kit.Node("Rewards", ui).transform;
        hg.rewardPrefab = Kit.Prefab("Reward");
        var reward = hg.rewardPrefab.AddComponent<HelixReward>();
        reward.label = Kit.Label(hg.rewardPrefab, "Label");
        hg.btnMusic = Kit.Button(ui, "Music", hg, "BtnMusic");
        hg.btnMusic.AddComponent<UI2DSprite>();
        var tab = hg.btnMusic.AddComponent<Tab>();
        tab.spriteOn = Kit.Sprite("music_on");
        tab.spriteOff = Kit.Sprite("music_off");

        // The result windows start hidden.
        var lose = hg.gameOverWindowLose = Kit.Node("Lose", uiRoot, false);
        hg.percentLabel = Kit.Label(lose, "Percent");
        // Retry here and Next in the win window both call BtnReset.
        Kit.Button(lose, "Retry", hg, "BtnReset");
        var win = hg.gameOverWindowWin = Kit.Node("Win", uiRoot, false);
        hg.winLabel = Kit.Label(win, "Label");
        hg.winTweenPos = hg.winLabel.gameObject.AddComponent<TweenPosition>();
        hg.winTweenPos.from = new Vector3(0f, -200f, 0f);
        hg.winTweenAlpha = hg.winLabel.gameObject.AddComponent<TweenAlpha>();
        hg.winTweenAlpha.from = 0f;
        Kit.Button(win, "Next", hg, "BtnReset");

        var chance = hg.secondChanceWindow = Kit.Node("SecondChance", uiRoot, false);
        var tbi = hg.helixSecondChanceTBI = Kit.Button(chance, "Video").AddComponent<HelixSecondChanceTBI>();
        tbi.rewardType = TypeOfReward.Video;
        tbi.itemIndex = 1; // the wheel of fortune's free spin is item 0
        tbi.timerLabel = Kit.Label(tbi.gameObject, "Timer");
        Kit.Button(chance, "No", hg, "SecondChanceDeclined");
        hg.tweenFill = Kit.Sprite2D(chance, "Countdown", Kit.Sprite("helix_countdown")).gameObject.AddComponent<TweenFill>();
        hg.tweenFill.to = 0f;
        hg.tweenFill.duration = 5f;
        // If no choice is made, the 5-second countdown fill runs down to 0 and then calls
        // SecondChanceDeclined, the same method as the No button.
        hg.tweenFill.onFinished.Add(new EventDelegate(hg, "SecondChanceDeclined"));

        var sel = Kit.Node("HelixSelect").AddComponent<HelixSelect>();
        sel.selectButton = Kit.Button(ui, "Select", sel, "ShowSelect");
        sel.balls = skins;
        var screen = Kit.Node("Select", uiRoot, false);
        sel.selectObjs = new[] { screen };
        sel.gameObjs = new[] { ui, back };
        sel.scroll = Kit.Add<UIScrollView>(screen, "Scroll");
        var grid = Kit.Add<UIGrid>(sel.scroll.gameObject, "Grid");
        for (int i = 0; i < skins.Length; i++)
        {
            var item = Kit.Button(grid.gameObject, "Ball " + i).AddComponent<HelixItem>();
            item.index = i;
            Kit.Sprite2D(item.gameObject, "Icon", Kit.Sprite("helix_ball" + i));
            // item is declared inside the loop, so each closure keeps its own item. Clicking "Ball
            // 2", for example, calls SetBall(2).
            EventDelegate.Add(item.GetComponent<UIButton>().onClick, () => sel.SetBall(item.index));
        }
        Kit.Button(screen, "Close", sel, "HideSelect");

        var rvc = SmallRvc(Kit.Node("RVCDialogs", ui));
        rvc.currencyLabel = Kit.Label(ui, "Coins");
        // Activation comes only after the coin label is assigned, so code that runs on activation
        // already sees it.
        rvc.gameObject.SetActive(true);
    }

    static AudioSource HelixSound(GameObject parent, string name)
    {
        // playOnAwake is off, so each sound plays only when the game starts it. Its clip is a
        // 0.3-second clip named "helix_" plus the sound's name.
        var a = Kit.Add<AudioSource>(parent, name);
        a.playOnAwake = false;
        a.clip = Kit.Clip("helix_" + name, 0.3f);
        return a;
    }
}
