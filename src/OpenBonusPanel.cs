/*
 * Opens or closes the bonus panel according to active, hiding or showing the main screen to match.
 */
using UnityEngine;
using Pet;

public class OpenBonusPanel : MonoBehaviour 
{
    public GameObject bonusPanel;
    public GameObject currency;

    public bool active;

    void OnClick()
    {
        bonusPanel.SetActive(active);

        // The rewards window is only opened when the panel opens.
        if (DailyRewardsController.Instance && active)
            DailyRewardsController.Instance.OpenRewardsWindow();

        Game.I.ShowMain(!active);

        if (currency != null)
            currency.SetActive(active);

        // The UI camera is only turned on, and never turned off here.
        if (active)
            Game.I.UICam.SetActive(active);
    }
}
