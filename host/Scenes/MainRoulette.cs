// The Main scene's wheel of fortune: a button opens its window, RouletteManager lays the prize sectors on the wheel that
// Roulette turns with TweenRotation, the spin button (CustomTimeBasedItem) offers the free spin or video spins, and
// RewardManager pays the prizes into the currency.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static readonly int[] WheelQuantities = { 50, 100, 150, 200, 300, 500, 1000, 2000 };
    static readonly int[] WheelChances = { 25, 20, 15, 12, 10, 8, 6, 4 };

    static partial void MainRoulette(MainRefs m)
    {
        // RewardManager sits on its own node. The window starts inactive under the dialogs,
        // WheelBtn on the main screen opens it, and Close hides it again.
        Kit.Node("RewardManager").AddComponent<RewardManager>();
        var window = Kit.Node("Roulette", m.dialogs, false);
        Kit.Button(m.main, "WheelBtn", () => window.SetActive(true));

        var wheel = Kit.Node("Wheel", window);
        var tween = wheel.AddComponent<TweenRotation>();
        tween.duration = 3f;
        tween.method = UITweener.Method.EaseOut;
        // The rotation tween starts disabled, so the wheel does not turn when the scene loads.
        // When something enables it, it runs for 3 s with an ease-out.
        tween.enabled = false;
        var r = wheel.AddComponent<Roulette>();
        r.roulettePrizes = new List<RoulettePrize>();
        r.rollSound = Kit.Clip("roll", 3f);
        r.getRewardSound = Kit.Clip("reward");

        var prefab = Kit.Prefab("Prize");
        var prize = prefab.AddComponent<RoulettePrize>();
        prize.portrait = Kit.Sprite2D(prefab, "Portrait");
        prize.text = Kit.Label(prefab, "Text");

        var rm = window.AddComponent<RouletteManager>();
        rm.roulette = r;
        rm.prefab = prefab;
        rm.useRandomValues = false;
        rm.items = new RouletteManager.RouletteItem[WheelQuantities.Length];
        // Tracing the loop: item 0 is 50 coins at chance 25, and item 7 is 2000 coins at chance 4.
        // Every item shows the same "coins" sprite.
        for (int i = 0; i < rm.items.Length; i++)
            rm.items[i] = new RouletteManager.RouletteItem { sprite = Kit.Sprite("coins"), chance = WheelChances[i], quantity = WheelQuantities[i] };

        var spin = Kit.Button(window, "Spin");
        // Roulette gets the spin button's collider as theButton.
        r.theButton = spin.GetComponent<Collider>();
        var tbi = spin.AddComponent<CustomTimeBasedItem>();
        tbi.rouletteScript = r;
        tbi.freeButton = Kit.Sprite2D(spin, "Free", Kit.Sprite("free")).gameObject;
        tbi.videoButton = Kit.Sprite2D(spin, "Video", Kit.Sprite("video")).gameObject;
        tbi.timerLabel = Kit.Label(window, "Timer");
        // The Stop button calls StopRouletteAndGivePrize on the wheel's Roulette by name.
        Kit.Button(window, "Stop", r, "StopRouletteAndGivePrize");
        r.btnClose = Kit.Button(window, "Close", () => window.SetActive(false)).GetComponent<UIButton>();
    }
}
